/*
 * Builds an endless path out of segment prefabs and drives one or two players along it. Segment
 * ids come from GLDManager. Each new segment starts at the previous one's end point and direction,
 * and its points are appended to one shared list. Each frame Update moves the players along those
 * points by speed times frame time, centers the camera on the first player, and adds or destroys
 * at most one segment at each end, based on a 34x34 box around the player. Until Init runs, and
 * after Reset, _current is null and Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

public class LineMoveController : MonoBehaviour 
{
	/// <summary>
	/// The points of all live segments in path order. The oldest point is dropped each time the
	/// player reaches a point.
	/// </summary>
	private LinkedList<Vector3> _linePoints;
	/// <summary>
	/// The point the player last reached; movement always heads for its Next.
	/// </summary>
	private LinkedListNode<Vector3> _current;

	private LinkedList<LineSegmentBase> _segments;
	private Bounds _bounds;
	
	private GameObject _pathRoot;

	public PlayerContainer playerContainer, playerContainer2;
	private float _speed;
	
	private bool _canGiveLifePickUp;
	private bool _canAddCollidables = true;

	#region Unity events
	void Awake()
	{
		_bounds = new Bounds ();
		// The box spans 34 by 34 in x and y and is recentered on the player each frame.
		_bounds.size = new Vector3 (34f, 34f, 10.0f);
		_pathRoot = new GameObject ("PathRoot");
	}

	#endregion

	#region Public methods
	
	public void Init()
	{
		Reset ();
		CreateInitLine ();

		// _current is the last point of the four initial straight segments, so both players start
		// there with four random segments ahead.
		playerContainer.transform.position = _current.Value;
		if (playerContainer2 != null) {
			playerContainer2.transform.position = _current.Value;
		}

		UpdateCamaraPos ();
	}
	
	public void Reset()
	{
		_current = null;

		// Every segment GameObject is destroyed before the lists are replaced. Clearing _current
		// first stops Update from moving anything until Init runs again.
		if (_segments != null) 
		{
			while ( _segments.First != null ) 
			{
				Destroy ( _segments.First.Value.gameObject );
				_segments.RemoveFirst ();
			}
		}

		_linePoints = new LinkedList<Vector3> ();
		_segments = new LinkedList<LineSegmentBase> ();
	}

	/// <summary>
	/// A zero or negative time applies the speed at once and calls onComplete synchronously. Either
	/// way a speed tween still running is cancelled first.
	/// </summary>
	public void ChangeSpeed( float toSpeed, float time = 0, Action onComplete = null )
	{
		LeanTween.cancel (gameObject);
		if ( time <= 0 )
		{
			_speed = toSpeed;
			if ( onComplete != null )
				onComplete();
		}
		else 
		{
			// The tween calls UpdateSpeed each frame, moving linearly from the speed at the moment
			// of the call to toSpeed.
			if ( onComplete == null )
				LeanTween.value(gameObject, UpdateSpeed, _speed, toSpeed, time)
					.setEase(LeanTweenType.linear);
			else
				LeanTween.value(gameObject, UpdateSpeed, _speed, toSpeed, time)
					.setEase(LeanTweenType.linear)
					.setOnComplete(onComplete);
		}
	}
	
	#endregion

	private void UpdateSpeed( float speed )
	{
		_speed = speed;
	}
	
	#region Private methods

	private void CreateInitLine()
	{
		// One SegmentGLD is reused for all four straight segments, and none of the eight initial
		// segments gets a collidable.
		SegmentGLD segment = new SegmentGLD("StrightLineSegment");
		for ( int i = 0; i < 4; i++ )
		{
			AddSegment(segment, false);
		}

		// Marks the end of the straight run as the starting point; the random segments are then
		// appended beyond it.
		_current = _linePoints.Last;

		for ( int i = 0; i < 2; i++ )
		{
			AddSegment(TTUSingleton<GLDManager>.Instance.GetRandomSegment(), false);
		}

		for ( int i = 0; i < 2; i++ )
		{
			AddSegment(TTUSingleton<GLDManager>.Instance.GetRandomSegment(), false);
		}
	}

	private void AddSegment(SegmentGLD segmentGLD, bool addCollidable = true)
	{
		Vector3 startingPosition;
		Vector3 startingDiraction;
		
		// The first segment starts at the origin pointing up. Later ones continue from the last
		// segment's end position and direction, so the path stays connected.
		if ( _segments.Count == 0 )
		{
			startingPosition = new Vector3();
			startingDiraction = Vector3.up;
		}
		else 
		{
			startingPosition = _segments.Last.Value.GetLastPos();
			startingDiraction = _segments.Last.Value.GetNextDiraction();
		}
		
		bool changeArrayDir;
		string nameId = segmentGLD.Id;
		// When the path heads downward (negative y), the drawn id is replaced by CurveSegment3,
		// with changeArrayDir set when x is also negative. A circle drawn here also loses its
		// collidable, while other ids keep their own obstacle table. For example, direction (-0.7,
		// -0.7) gives a CurveSegment3 with changeArrayDir true.
		if ( startingDiraction.y < 0) 
		{
			if ( startingDiraction.x < 0 )
				changeArrayDir = true;
			else 
				changeArrayDir = false;

			if ( nameId == "CircleSegment" )
				addCollidable = false;

			nameId = "CurveSegment3";
		}
		else if ( Random.Range(0, 2) == 0 )
		{
			changeArrayDir = false;		
		}
		else
		{
			changeArrayDir = true;
		}

		// Loads the prefab from Resources under Segments by id; the prefab needs a LineSegmentBase
		// component.
		GameObject segmentObj = Instantiate( Resources.Load("Segments/" + nameId) ) as GameObject;
		LineSegmentBase lineSeg = segmentObj.GetComponent<LineSegmentBase>();
		lineSeg.transform.position = startingPosition;
		lineSeg.transform.up = startingDiraction;
		lineSeg.transform.parent = _pathRoot.transform;
		// After parenting, z is forced to -1 while x and y keep the placement set above.
		lineSeg.transform.localPosition = new Vector3(lineSeg.transform.localPosition.x, lineSeg.transform.localPosition.y, -1);
		lineSeg.Init(changeArrayDir);
		
		// The obstacle id is null whenever the segment's table draws a null entry.
		if ( addCollidable )
			lineSeg.AddCollidable( segmentGLD.GetRandomObsticle(), _canGiveLifePickUp );
		
		AddSegmentToLists(lineSeg);
	}
	
	private void AddSegmentToLists(LineSegmentBase segment)
	{
		for ( int i = 0; i < segment.Positions.Length; i++ )
		{
			_linePoints.AddLast(segment.Positions[i]);
		}
		_segments.AddLast(segment);
	}

	#endregion

	void Update () 
	{
		if (_current == null)
			return;

		// _speed is therefore in world units per second.
		MovePlayer(_speed * Time.deltaTime);


		UpdateCamaraPos ();
		CheckCameraAddRemoveSegment(_canAddCollidables);
	}

	private void UpdateCamaraPos()
	{
		// Only x and y follow the player, so the camera keeps its own z. The bounds box is
		// recentered here as well, so segment checks use this frame's position.
		Vector3 pos = Camera.main.transform.position;
		pos.x = playerContainer.transform.position.x;
		pos.y = playerContainer.transform.position.y;
		Camera.main.transform.position = pos;

		_bounds.center = playerContainer.transform.position;
	}

	#region Public propertyes

	public bool CanAddCollidables
	{
		get {
			return _canAddCollidables;
		}
		set  {
			_canAddCollidables = value;
		}
	}

	public bool CanGiveLifePickUp
	{
		get {
			return _canGiveLifePickUp;
		}
		set  {
			_canGiveLifePickUp = value;
		}
	}

	#endregion

	private void MovePlayer(float step)
	{
		// With no point ahead, there is nothing to move toward this frame.
		if (_current.Next == null)
			return;

		do 
		{
			Vector3 dest = _current.Next.Value;
			
			// Distance is measured before moving and only from the first player; the second player
			// follows the same targets with the same step.
			float distance = Vector3.Distance(playerContainer.transform.position, dest);
			
			playerContainer.MoveTowards(dest, step);
			if ( playerContainer2 != null ) {
				playerContainer2.MoveTowards(dest, step);
			}
			
			// One step can pass several points. For example, a step of 0.5 with 0.2 left to the
			// next point advances _current, drops the oldest point and carries 0.3 on toward the
			// following point; with 0.8 left, the player moves 0.5 and the loop ends. Dropping one
			// point per advance keeps the count of points behind _current as it was after Init.
			if (distance < step) 
			{
				_current = _current.Next;
				_linePoints.RemoveFirst ();
				step -= distance;        
			} 
			else { step = 0; }
		}
		while(step > 0);

		playerContainer.RotateTowards( _current.Next.Value - playerContainer.transform.position);
		if (playerContainer2 != null) {
			playerContainer2.RotateTowards( _current.Next.Value - playerContainer2.transform.position);
		}
	}

	#region Camera add remove segments
	
	private void CheckCameraAddRemoveSegment(bool addCollidable = true)
	{
		// At most one segment is added and one removed per call. While the path end lies inside
		// the box a new segment is drawn for the current level, and the oldest segment is
		// destroyed once its end point leaves the box.
		if  ( _bounds.Contains(_segments.Last.Value.GetLastPos()) )
		{
			AddSegment(TTUSingleton<GLDManager>.Instance.GetRandomSegment(), addCollidable);
		}
		if ( ! _bounds.Contains( _segments.First.Value.GetLastPos() ) )
		{
			Destroy(_segments.First.Value.gameObject);
			_segments.RemoveFirst();
		}
	}

	#endregion

	#region Debug drawing
	
	void OnDrawGizmos() 
	{
		Gizmos.DrawWireCube(_bounds.center,  _bounds.size);
	}
	
	#endregion
	
	void OnDestroy()
	{
		// Stops any speed tween still bound to this object.
		LeanTween.cancel (gameObject);
	}
}
