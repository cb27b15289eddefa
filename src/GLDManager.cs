/*
 * Shared catalogue of level tuning, reached through TTUSingleton.Instance. Its constructor builds
 * a tutorial design and thirteen level designs, each pairing a speed with a weighted table of
 * segment ids, and each segment id with a weighted table of obstacle ids. Callers set CurrentLevel
 * or IsTutorial, and LineMoveController then calls GetRandomSegment and GetCurrentSpeed, both
 * resolved against that same index. Past the last level the last design is reused while the speed
 * keeps climbing up to a cap. Every weight table built here totals 100, so a PercentGroup draw
 * always lands on an entry, and a null entry means no obstacle.
 */
using UnityEngine;

public class GLDManager : TTUSingleton<GLDManager>
{
	/// <summary>
	/// Returned in place of any level while _isTutorial is set; it holds only straight segments and
	/// has no obstacle table.
	/// </summary>
	private LevelDesign _tutorialLvl;
	private bool _isTutorial;

	private LevelDesign[] _levels;
	/// <summary>
	/// Index into _levels. It may run past the last index, which the getters clamp, and Reset puts
	/// it back to 0.
	/// </summary>
	private int _currentLevel;

	public GLDManager ()
	{
		// The tables must exist before any draw, so Init runs before anything can ask for a
		// segment.
		Init();
		Reset();
	}

	public void Reset()
	{
		_currentLevel = 0;
	}

	private void Init()
	{
		_tutorialLvl = CreateTutorialLvl();

		// Play order is the array index, not the number written above each builder. Speeds rise by
		// 0.1 per index, from 5.6 at index 0 to 6.8 at index 12. If the array grows, every new
		// slot has to be filled here, or GetCurrentLevelDesign would hand out a null entry.
		_levels = new LevelDesign[13];
		_levels[0] = CreateLvlFirst();
		_levels[1] = CreateLvlCircleCenter();
		_levels[2] = CreateLvlCircleSides();
		_levels[3] = CreateLvlMoving1();
		_levels[4] = CreateLvlMoving2();
		_levels[5] = CreateLvlSpinnig1();
		_levels[6] = CreateLvlSpinnig2();
		_levels[7] = CreateLvlSpinnig_Circles_SegmentHard();
		_levels[8] = CreateLvlCircleUpDown();
		
		_levels[9] = CreateLvlCircleCorss();
		_levels[10] = CreateLvlMoving_Spinnig_SegmentHard();
		_levels[11] = CreateLvlEverything();

		_levels[12] = CreateLvlEverythingHard();
	}

	private LevelDesign CreateTutorialLvl()
	{
		LevelDesign lvl = new LevelDesign();
		// A single entry of weight 100 means every draw returns this straight segment.
		lvl.AddSegmentPercent(100, new SegmentGLD("StrightLineSegment"));
		lvl.Speed = 5.6f;
		return lvl;
	}

	// Level 1
	// Segments:
	//		StrightLineSegment 30
	//		CuvreSegment3 50
	//		CuvreSegment3 20
	//
	// Obstacles
	//		StrightLineSegment:
	//			no Collidables 10
	//			PickUps 50
	//			ObstacleCenter 10
	//			ObstacleBothSides 10
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//
	//		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 50
	//			ObstacleCenter 10
	//			ObstacleBothSides 10
	//			ObstacleLeft 10
	//			ObstacleRight 10
	private LevelDesign CreateLvlFirst()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 5.6f;

		PercentGroup<string> percentGroup;
		// One table object is handed to all three SegmentGLDs below, so they share it by
		// reference. A draw of 0–99 maps to 0–9 null (no obstacle), 10–59 PickUps, 60–69
		// ObstacleCenter, 70–79 ObstacleBothSides, 80–89 ObstacleLeft and 90–99 ObstacleRight.
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(10, null);
		percentGroup.AddPercent(50, "PickUps");
		percentGroup.AddPercent(10, "ObstacleCenter");
		percentGroup.AddPercent(10, "ObstacleBothSides");
		percentGroup.AddPercent(10, "ObstacleLeft");
		percentGroup.AddPercent(10, "ObstacleRight");
		
		// Both CurveSegment3 entries load the same prefab, so a curve comes up on 70 draws out of
		// 100. Draws 0–29 give the straight line, and 30–79 and 80–99 give a curve.
		lvl.AddSegmentPercent(30, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(50, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(20, new SegmentGLD("CurveSegment3", percentGroup));

		return lvl;
	}

	// Level 2
	// Segments:
	//		StrightLineSegment 25
	//		CuvreSegment3 40
	//		CuvreSegment3 20
	//		CircleSegment 15
	//
	// Obstacles
	//		StrightLineSegment:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 15
	//			ObstacleBothSides 15
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//
	//		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 15
	//			ObstacleBothSides 15
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//
	//		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 15
	//			ObstacleBothSides 15
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//
	//		CircleSegment:
	//			PickUps 50
	//			ObstacleCircleCenter 50
	private LevelDesign CreateLvlCircleCenter()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 5.7f;
		
		PercentGroup<string> percentGroup, percentGroup2;
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(10, null);
		percentGroup.AddPercent(40, "PickUps");
		percentGroup.AddPercent(15, "ObstacleCenter");
		percentGroup.AddPercent(15, "ObstacleBothSides");
		percentGroup.AddPercent(10, "ObstacleLeft");
		percentGroup.AddPercent(10, "ObstacleRight");
		
		// Circle segments get their own table. Draws 0–49 give PickUps and 50–99 give
		// ObstacleCircleCenter.
		percentGroup2 = new PercentGroup<string>();
		percentGroup2.AddPercent(50, "PickUps");
		percentGroup2.AddPercent(50, "ObstacleCircleCenter");
		
		// Segment draws 0–24 give the straight line, 25–84 a curve (40+20) and 85–99 the circle.
		// The line table gives 0–9 none, 10–49 PickUps, 50–64 center, 65–79 both sides, 80–89 left
		// and 90–99 right.
		lvl.AddSegmentPercent(25, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(40, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(20, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(15, new SegmentGLD("CircleSegment", percentGroup2));
		
		return lvl;
	}

	// Level 3
	// Segments:
	//		StrightLineSegment 25
	//		CuvreSegment3 40
	//		CuvreSegment3 20
	//		CircleSegment 15
	//
	// Obstacles
	//		StrightLineSegment:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 15
	//			ObstacleBothSides 15
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//
	//		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 15
	//			ObstacleBothSides 15
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//
	//		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 15
	//			ObstacleBothSides 15
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//
	//		CircleSegment:
	//			PickUps 30
	//			ObstacleCircleCenter 50
	//			ObstacleCircleSides 20
	private LevelDesign CreateLvlCircleSides()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 5.8f;
		
		PercentGroup<string> percentGroup, percentGroup2;
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(10, null);
		percentGroup.AddPercent(40, "PickUps");
		percentGroup.AddPercent(15, "ObstacleCenter");
		percentGroup.AddPercent(15, "ObstacleBothSides");
		percentGroup.AddPercent(10, "ObstacleLeft");
		percentGroup.AddPercent(10, "ObstacleRight");
		
		// The line table and segment weights match the previous builder; only the speed and this
		// circle table change. Draws 0–29 give PickUps, 30–79 ObstacleCircleCenter and 80–99
		// ObstacleCircleSides.
		percentGroup2 = new PercentGroup<string>();
		percentGroup2.AddPercent(30, "PickUps");
		percentGroup2.AddPercent(50, "ObstacleCircleCenter");
		percentGroup2.AddPercent(20, "ObstacleCircleSides");
		
		lvl.AddSegmentPercent(25, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(40, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(20, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(15, new SegmentGLD("CircleSegment", percentGroup2));
		
		return lvl;
	}

	// Level 4
	// Segments:
	//		StrightLineSegment 30
	//		CuvreSegment3 50
	//		CuvreSegment3 20
	//
	// Obstacles
	//		StrightLineSegment:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 10
	//			ObstacleBothSides 10
	//			ObstacleLeft 7
	//			ObstacleRight 7
	//			ObstacleMovingLeft 8
	// 			ObstacleMovingRight 8
	// 
	// 		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 10
	//			ObstacleBothSides 10
	//			ObstacleLeft 7
	//			ObstacleRight 7
	//			ObstacleMovingLeft 8
	// 			ObstacleMovingRight 8
	// 
	// 		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 10
	//			ObstacleBothSides 10
	//			ObstacleLeft 7
	//			ObstacleRight 7
	//			ObstacleMovingLeft 8
	// 			ObstacleMovingRight 8
	private LevelDesign CreateLvlMoving1()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 5.9f;
		
		PercentGroup<string> percentGroup;
		// Eight entries total 100. Draws 0–9 give none, 10–49 PickUps, 50–59 center, 60–69 both
		// sides, 70–76 left, 77–83 right, 84–91 ObstacleMovingLeft and 92–99 ObstacleMovingRight.
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(10, null);
		percentGroup.AddPercent(40, "PickUps");
		percentGroup.AddPercent(10, "ObstacleCenter");
		percentGroup.AddPercent(10, "ObstacleBothSides");
		percentGroup.AddPercent(7, "ObstacleLeft");
		percentGroup.AddPercent(7, "ObstacleRight");
		percentGroup.AddPercent(8, "ObstacleMovingLeft");
		percentGroup.AddPercent(8, "ObstacleMovingRight");
		
		lvl.AddSegmentPercent(30, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(50, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(20, new SegmentGLD("CurveSegment3", percentGroup));
		return lvl;
	}

	// Level 5
	// Segments:
	//		StrightLineSegment 30
	//		CuvreSegment3 50
	//		CuvreSegment3 20
	//
	// Obstacles
	//		StrightLineSegment:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 5
	//			ObstacleBothSides 5
	//			ObstacleLeft 8
	//			ObstacleRight 8
	//			ObstacleMovingLeft 12
	// 			ObstacleMovingRight 12
	// 
	// 		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 5
	//			ObstacleBothSides 5
	//			ObstacleLeft 8
	//			ObstacleRight 8
	//			ObstacleMovingLeft 12
	// 			ObstacleMovingRight 12
	// 
	// 		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 5
	//			ObstacleBothSides 5
	//			ObstacleLeft 8
	//			ObstacleRight 8
	//			ObstacleMovingLeft 12
	// 			ObstacleMovingRight 12
	private LevelDesign CreateLvlMoving2()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 6f;
		
		PercentGroup<string> percentGroup;
		// Weight shifts from static to moving obstacles while 0–49 stay as before. Draws 50–54
		// give center, 55–59 both sides, 60–67 left, 68–75 right, 76–87 moving left and 88–99
		// moving right.
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(10, null);
		percentGroup.AddPercent(40, "PickUps");
		percentGroup.AddPercent(5, "ObstacleCenter");
		percentGroup.AddPercent(5, "ObstacleBothSides");
		percentGroup.AddPercent(8, "ObstacleLeft");
		percentGroup.AddPercent(8, "ObstacleRight");
		percentGroup.AddPercent(12, "ObstacleMovingLeft");
		percentGroup.AddPercent(12, "ObstacleMovingRight");
		
		lvl.AddSegmentPercent(30, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(50, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(20, new SegmentGLD("CurveSegment3", percentGroup));
		
		return lvl;
	}

	// Level 6
	// Segments:
	//		RotatingObstaclesSegment 20
	//		StrightLineSegment 30
	//		CuvreSegment3 50
	//
	// Obstacles
	//		StrightLineSegment:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 10
	//			ObstacleBothSides 10
	//			ObstacleLeft 10
	//			ObstacleRight 10
	// 			SpinnigObstacle 10
	// 
	// 		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 10
	//			ObstacleBothSides 10
	//			ObstacleLeft 10
	//			ObstacleRight 10
	// 			SpinnigObstacle 10
	private LevelDesign CreateLvlSpinnig1()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 6.1f;
		
		PercentGroup<string> percentGroup;
		// SpinnigObstacle comes after five obstacle entries of weight 10 each, so it takes draws
		// 90–99.
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(10, null);
		percentGroup.AddPercent(40, "PickUps");
		percentGroup.AddPercent(10, "ObstacleCenter");
		percentGroup.AddPercent(10, "ObstacleBothSides");
		percentGroup.AddPercent(10, "ObstacleLeft");
		percentGroup.AddPercent(10, "ObstacleRight");
		percentGroup.AddPercent(10, "SpinnigObstacle");
		
		lvl.AddSegmentPercent(30, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(50, new SegmentGLD("CurveSegment3", percentGroup));
		// A single null entry of weight 100 makes every obstacle draw null, so the rotating
		// segment never gets an extra collidable id. It is added last, so it takes segment draws
		// 80–99.
		PercentGroup<string> percentGroup2 = new PercentGroup<string>();
		percentGroup2.AddPercent(100, null);
		lvl.AddSegmentPercent(20, new SegmentGLD("RotatingObstaclesSegment", percentGroup2));

		return lvl;
	}

	// Level 7
	// Segments:
	//		RotatingObstaclesSegment 20
	//		StrightLineSegment 30
	//		CuvreSegment3 10
	//		CircleSegment 10
	//		ObstaclesSegmentHard1 30
	//
	// Obstacles
	//		StrightLineSegment:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 10
	//			ObstacleBothSides 15
	//			ObstacleLeft 5
	//			ObstacleRight 5
	//			SpinnigObstacle 15
	// 		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 10
	//			ObstacleBothSides 15
	//			ObstacleLeft 5
	//			ObstacleRight 5
	//			SpinnigObstacle 15
	private LevelDesign CreateLvlSpinnig2()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 6.2f;

		PercentGroup<string> percentGroup;
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(10, null);
		percentGroup.AddPercent(40, "PickUps");
		percentGroup.AddPercent(10, "ObstacleCenter");
		percentGroup.AddPercent(15, "ObstacleBothSides");
		percentGroup.AddPercent(5, "ObstacleLeft");
		percentGroup.AddPercent(5, "ObstacleRight");
		percentGroup.AddPercent(15, "SpinnigObstacle");

		PercentGroup<string> percentGroup2 = new PercentGroup<string>();
		percentGroup2.AddPercent(50, "PickUps");
		percentGroup2.AddPercent(50, "ObstacleCircleCenter");

		// Segment draws 0–29 give the straight line, 30–39 a curve, 40–49 the circle, 50–69 the
		// rotating segment and 70–99 ObstaclesSegmentHard1.
		lvl.AddSegmentPercent(30, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(10, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(10, new SegmentGLD("CircleSegment", percentGroup2));

		// One all-null table is shared by the rotating segment and the hard segment, so neither
		// ever draws an obstacle id.
		PercentGroup<string> percentGroup3 = new PercentGroup<string>();
		percentGroup3.AddPercent(100, null);
		lvl.AddSegmentPercent(20, new SegmentGLD("RotatingObstaclesSegment", percentGroup3));
		lvl.AddSegmentPercent(30, new SegmentGLD("ObstaclesSegmentHard1", percentGroup3));

		return lvl;
	}

	// Level 8
	// Segments:
	//		RotatingObstaclesSegment 10
	//		StrightLineSegment 30
	//		CuvreSegment3 10
	//		CircleSegment 20
	//		ObstaclesSegmentHard1 20
	//		ObstaclesSegmentHard2 10
	//
	// Obstacles
	//		StrightLineSegment:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 15
	//			ObstacleBothSides 15
	//			ObstacleLeft 5
	//			ObstacleRight 5
	//			SpinnigObstacle 10
	//
	// 		CircleSegment:
	//			PickUps 20
	//			ObstacleCircleCenter 50
	//			ObstacleCircleSides 30
	private LevelDesign CreateLvlSpinnig_Circles_SegmentHard()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 6.3f;

		PercentGroup<string> percentGroup, percentGroup2;
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(10, null);
		percentGroup.AddPercent(40, "PickUps");
		percentGroup.AddPercent(15, "ObstacleCenter");
		percentGroup.AddPercent(15, "ObstacleBothSides");
		percentGroup.AddPercent(5, "ObstacleLeft");
		percentGroup.AddPercent(5, "ObstacleRight");
		percentGroup.AddPercent(10, "SpinnigObstacle");
		
		percentGroup2 = new PercentGroup<string>();
		percentGroup2.AddPercent(20, "PickUps");
		percentGroup2.AddPercent(50, "ObstacleCircleCenter");
		percentGroup2.AddPercent(30, "ObstacleCircleSides");
		
		// Segment draws 0–29 give the straight line, 30–39 a curve, 40–59 the circle, 60–69
		// rotating, 70–89 Hard1 and 90–99 Hard2. Circle obstacles come out as 0–19 PickUps, 20–69
		// center and 70–99 sides.
		lvl.AddSegmentPercent(30, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(10, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(20, new SegmentGLD("CircleSegment", percentGroup2));
		
		PercentGroup<string> percentGroup3 = new PercentGroup<string>();
		percentGroup3.AddPercent(100, null);
		lvl.AddSegmentPercent(10, new SegmentGLD("RotatingObstaclesSegment", percentGroup3));
		lvl.AddSegmentPercent(20, new SegmentGLD("ObstaclesSegmentHard1", percentGroup3));
		lvl.AddSegmentPercent(10, new SegmentGLD("ObstaclesSegmentHard2", percentGroup3));
		
		return lvl;
	}

	// Level ??
	// Segments:
	//		StrightLineSegment 25
	//		CuvreSegment3 25
	//		SawSegment1 20
	//		SawSegment2 20
	//		SawSegment3 10
	private LevelDesign CreateLvlMoving_Saw()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 6.6f;
		
		PercentGroup<string> percentGroup;
		// This table has no null entry, so a straight or curve segment that takes a collidable
		// always gets an id. Draws 0–39 give PickUps, 40–49 center, 50–59 both sides, 60–64 left,
		// 65–69 right, 70–84 moving left and 85–99 moving right.
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(40, "PickUps");
		percentGroup.AddPercent(10, "ObstacleCenter");
		percentGroup.AddPercent(10, "ObstacleBothSides");
		percentGroup.AddPercent(5, "ObstacleLeft");
		percentGroup.AddPercent(5, "ObstacleRight");
		percentGroup.AddPercent(15, "ObstacleMovingLeft");
		percentGroup.AddPercent(15, "ObstacleMovingRight");
		
		PercentGroup<string> percentGroup2 = new PercentGroup<string>();
		percentGroup2.AddPercent(100, null);
		
		PercentGroup<string> percentGroup3 = new PercentGroup<string>();
		// Saw segments draw none or PickUps evenly: 0–49 give null and 50–99 give PickUps.
		percentGroup3.AddPercent(50, null);
		percentGroup3.AddPercent(50, "PickUps");
		
		lvl.AddSegmentPercent(25, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(25, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(20, new SegmentGLD("SawSegment1", percentGroup3));
		lvl.AddSegmentPercent(20, new SegmentGLD("SawSegment2", percentGroup3));
		lvl.AddSegmentPercent(10, new SegmentGLD("SawSegment3", percentGroup3));
		return lvl;
	}

	// Level 9
	// Segments:
	//		StrightLineSegment 20
	//		CuvreSegment3 20
	//		MovingObstaclesSegment 20
	//		ObstaclesSegmentHard1 20
	//		ObstaclesSegmentHard2 20
	//
	// Obstacles
	//		StrightLineSegment:
	//			PickUps 40
	//			ObstacleCenter 10
	//			ObstacleBothSides 10
	//			ObstacleLeft 5
	//			ObstacleRight 5
	//			ObstacleMovingLeft 10
	// 			ObstacleMovingRight 10
	// 			SpinnigObstacle 10
	//
	// 		CuvreSegment3:
	//			PickUps 40
	//			ObstacleCenter 10
	//			ObstacleBothSides 10
	//			ObstacleLeft 5
	//			ObstacleRight 5
	//			ObstacleMovingLeft 10
	// 			ObstacleMovingRight 10
	// 			SpinnigObstacle 10
	private LevelDesign CreateLvlMoving_Spinnig_SegmentHard()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 6.6f;
		
		PercentGroup<string> percentGroup;
		// There is no null entry here either. Draws 0–39 give PickUps, 40–49 center, 50–59 both
		// sides, 60–64 left, 65–69 right, 70–79 moving left, 80–89 moving right and 90–99
		// spinning.
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(40, "PickUps");
		percentGroup.AddPercent(10, "ObstacleCenter");
		percentGroup.AddPercent(10, "ObstacleBothSides");
		percentGroup.AddPercent(5, "ObstacleLeft");
		percentGroup.AddPercent(5, "ObstacleRight");
		percentGroup.AddPercent(10, "ObstacleMovingLeft");
		percentGroup.AddPercent(10, "ObstacleMovingRight");
		percentGroup.AddPercent(10, "SpinnigObstacle");
		
		lvl.AddSegmentPercent(20, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(20, new SegmentGLD("CurveSegment3", percentGroup));
		
		// Five segments of weight 20 split the draws evenly. The three special segments share one
		// all-null obstacle table.
		PercentGroup<string> percentGroup2 = new PercentGroup<string>();
		percentGroup2.AddPercent(100, null);
		lvl.AddSegmentPercent(20, new SegmentGLD("MovingObstaclesSegment", percentGroup2));
		lvl.AddSegmentPercent(20, new SegmentGLD("ObstaclesSegmentHard1", percentGroup2));
		lvl.AddSegmentPercent(20, new SegmentGLD("ObstaclesSegmentHard2", percentGroup2));
		
		return lvl;
	}

	// Level 10
	// Segments:
	//		StrightLineSegment 35
	//		CuvreSegment3 35
	//		CuvreSegment3 15
	//		CircleSegment 15
	//
	// Obstacles
	//		StrightLineSegment:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 20
	//			ObstacleBothSides 10
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//
	// 		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 20
	//			ObstacleBothSides 10
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//
	// 		CircleSegment:
	//			PickUps 10
	//			ObstacleCircleCenter 40
	//			ObstacleCircleUpDown 50
	private LevelDesign CreateLvlCircleUpDown()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 6.4f;
		
		PercentGroup<string> percentGroup, percentGroup2;
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(10, null);
		percentGroup.AddPercent(40, "PickUps");
		percentGroup.AddPercent(20, "ObstacleCenter");
		percentGroup.AddPercent(10, "ObstacleBothSides");
		percentGroup.AddPercent(10, "ObstacleLeft");
		percentGroup.AddPercent(10, "ObstacleRight");
		
		// Circle draws 0–9 give PickUps, 10–49 ObstacleCircleCenter and 50–99
		// ObstacleCircleUpDown. In the line table ObstacleCenter now takes draws 50–69.
		percentGroup2 = new PercentGroup<string>();
		percentGroup2.AddPercent(10, "PickUps");
		percentGroup2.AddPercent(40, "ObstacleCircleCenter");
		percentGroup2.AddPercent(50, "ObstacleCircleUpDown");
		
		// Segment draws 0–34 give the straight line, 35–84 a curve (35+15) and 85–99 the circle.
		lvl.AddSegmentPercent(35, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(35, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(15, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(15, new SegmentGLD("CircleSegment", percentGroup2));
		
		return lvl;
	}

	// Level 11
	// Segments:
	//		StrightLineSegment 35
	//		CuvreSegment3 35
	//		CuvreSegment3 15
	//		CircleSegment 15
	//
	// Obstacles
	//		StrightLineSegment:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 20
	//			ObstacleBothSides 10
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//
	// 		CuvreSegment3:
	//			no Collidables 10
	//			PickUps 40
	//			ObstacleCenter 20
	//			ObstacleBothSides 10
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//
	// 		CircleSegment:
	//			PickUps 10
	//			ObstacleCircleCenter 10
	//			ObstacleCircleSides 10
	//			ObstacleCircleUpDown 20
	//			ObstacleCircleCorss 50
	private LevelDesign CreateLvlCircleCorss()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 6.5f;
		
		PercentGroup<string> percentGroup, percentGroup2;
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(10, null);
		percentGroup.AddPercent(40, "PickUps");
		percentGroup.AddPercent(20, "ObstacleCenter");
		percentGroup.AddPercent(10, "ObstacleBothSides");
		percentGroup.AddPercent(10, "ObstacleLeft");
		percentGroup.AddPercent(10, "ObstacleRight");
		
		// Circle draws 0–9 give PickUps, 10–19 center, 20–29 sides, 30–49 up-down and 50–99
		// ObstacleCircleCorss. The line table and segment weights match the previous builder.
		percentGroup2 = new PercentGroup<string>();
		percentGroup2.AddPercent(10, "PickUps");
		percentGroup2.AddPercent(10, "ObstacleCircleCenter");
		percentGroup2.AddPercent(10, "ObstacleCircleSides");
		percentGroup2.AddPercent(20, "ObstacleCircleUpDown");
		percentGroup2.AddPercent(50, "ObstacleCircleCorss");
		
		lvl.AddSegmentPercent(35, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(35, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(15, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(15, new SegmentGLD("CircleSegment", percentGroup2));
		
		return lvl;
	}

	//Level 12
	//Segments:
	//		StrightLineSegment 15
	//		CuvreSegment3 17
	//		CircleSegment 17
	//		MovingObstaclesSegment 17
	//		ObstaclesSegmentHard1 17
	//		ObstaclesSegmentHard2 17
	//
	// Obstacles
	//		StrightLineSegment:
	//			PickUps 30
	//			ObstacleCenter 10
	//			ObstacleBothSides 10
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//			ObstacleMovingLeft 10
	//			ObstacleMovingRight 10
	//			SpinnigObstacle 10
	//
	// 		CuvreSegment3:
	//			PickUps 30
	//			ObstacleCenter 10
	//			ObstacleBothSides 10
	//			ObstacleLeft 10
	//			ObstacleRight 10
	//			ObstacleMovingLeft 10
	//			ObstacleMovingRight 10
	//			SpinnigObstacle 10
	//
	//		CircleSegment:
	//			PickUps 20
	//			ObstacleCircleCenter 20
	//			ObstacleCircleSides 20
	//			ObstacleCircleUpDown 20
	//			ObstacleCircleCorss 20
	private LevelDesign CreateLvlEverything()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 6.7f;
		
		PercentGroup<string> percentGroup, percentGroup2;
		// There is no null entry. Draws 0–29 give PickUps, followed by seven obstacle entries of
		// weight 10 each.
		percentGroup = new PercentGroup<string>();
		percentGroup.AddPercent(30, "PickUps");
		percentGroup.AddPercent(10, "ObstacleCenter");
		percentGroup.AddPercent(10, "ObstacleBothSides");
		percentGroup.AddPercent(10, "ObstacleLeft");
		percentGroup.AddPercent(10, "ObstacleRight");
		percentGroup.AddPercent(10, "ObstacleMovingLeft");
		percentGroup.AddPercent(10, "ObstacleMovingRight");
		percentGroup.AddPercent(10, "SpinnigObstacle");
		
		// Five equal circle entries, 20 draws each.
		percentGroup2 = new PercentGroup<string>();
		percentGroup2.AddPercent(20, "PickUps");
		percentGroup2.AddPercent(20, "ObstacleCircleCenter");
		percentGroup2.AddPercent(20, "ObstacleCircleSides");
		percentGroup2.AddPercent(20, "ObstacleCircleUpDown");
		percentGroup2.AddPercent(20, "ObstacleCircleCorss");
		
		// A weight of 15 plus five weights of 17 makes 100. Draws 0–14 give the straight line,
		// 15–31 a curve, 32–48 the circle, 49–65 moving, 66–82 Hard1 and 83–99 Hard2.
		lvl.AddSegmentPercent(15, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(17, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(17, new SegmentGLD("CircleSegment", percentGroup2));
		
		PercentGroup<string> percentGroup3 = new PercentGroup<string>();
		percentGroup3.AddPercent(100, null);
		lvl.AddSegmentPercent(17, new SegmentGLD("MovingObstaclesSegment", percentGroup3));
		lvl.AddSegmentPercent(17, new SegmentGLD("ObstaclesSegmentHard1", percentGroup3));
		lvl.AddSegmentPercent(17, new SegmentGLD("ObstaclesSegmentHard2", percentGroup3));

		return lvl;
	}

	//Level 13
	//Segments:
	//		StrightLineSegment 15
	//		CuvreSegment3 15
	//		CircleSegment 20
	//		MovingObstaclesSegment 5
	//		ObstaclesSegmentHard1 25
	//		ObstaclesSegmentHard2 20
	//
	// Obstacles
	//		StrightLineSegment:
	//			no Collidables 20
	//			PickUps 20
	//			ObstacleCenter 0
	//			ObstacleBothSides 10
	//			ObstacleLeft 0
	//			ObstacleRight 0
	//			ObstacleMovingLeft 15
	//			ObstacleMovingRight 15
	//			SpinnigObstacle 20
	//
	// 		CuvreSegment3:
	//			no Collidables 20
	//			PickUps 20
	//			ObstacleCenter 0
	//			ObstacleBothSides 10
	//			ObstacleLeft 0
	//			ObstacleRight 0
	//			ObstacleMovingLeft 15
	//			ObstacleMovingRight 15
	//			SpinnigObstacle 20
	//
	//		CircleSegment:
	//			PickUps 30
	//			ObstacleCircleCenter 0
	//			ObstacleCircleSides 0
	//			ObstacleCircleUpDown 35
	//			ObstacleCircleCorss 35
	private LevelDesign CreateLvlEverythingHard()
	{
		LevelDesign lvl = new LevelDesign();
		lvl.Speed = 6.8f;
		
		PercentGroup<string> percentGroup, percentGroup2;
		percentGroup = new PercentGroup<string>();
		// The entries noted as 0 above are simply not added; a zero weight would never be drawn
		// anyway, since the running total would not rise. Draws 0–19 give none, 20–39 PickUps,
		// 40–49 both sides, 50–64 moving left, 65–79 moving right and 80–99 spinning.
		percentGroup.AddPercent(20, null);
		percentGroup.AddPercent(20, "PickUps");
		percentGroup.AddPercent(10, "ObstacleBothSides");
		percentGroup.AddPercent(15, "ObstacleMovingLeft");
		percentGroup.AddPercent(15, "ObstacleMovingRight");
		percentGroup.AddPercent(20, "SpinnigObstacle");
		
		percentGroup2 = new PercentGroup<string>();
		percentGroup2.AddPercent(30, "PickUps");
		percentGroup2.AddPercent(35, "ObstacleCircleUpDown");
		percentGroup2.AddPercent(35, "ObstacleCircleCorss");
		
		// Segment draws 0–14 give the straight line, 15–29 a curve, 30–49 the circle, 50–54
		// moving, 55–79 Hard1 and 80–99 Hard2. Circle obstacles come out as 0–29 PickUps, 30–64
		// up-down and 65–99 cross.
		lvl.AddSegmentPercent(15, new SegmentGLD("StrightLineSegment", percentGroup));
		lvl.AddSegmentPercent(15, new SegmentGLD("CurveSegment3", percentGroup));
		lvl.AddSegmentPercent(20, new SegmentGLD("CircleSegment", percentGroup2));
		
		PercentGroup<string> percentGroup3 = new PercentGroup<string>();
		percentGroup3.AddPercent(100, null);
		lvl.AddSegmentPercent(5, new SegmentGLD("MovingObstaclesSegment", percentGroup3));
		lvl.AddSegmentPercent(25, new SegmentGLD("ObstaclesSegmentHard1", percentGroup3));
		lvl.AddSegmentPercent(20, new SegmentGLD("ObstaclesSegmentHard2", percentGroup3));
		
		return lvl;
	}

	public LevelDesign GetCurrentLevelDesign()
	{
		// The tutorial flag wins over CurrentLevel.
		if ( _isTutorial )
			return _tutorialLvl;

		// Indices past the end reuse the last design; for example, CurrentLevel 20 reads
		// _levels[12]. Only the upper end is clamped, so CurrentLevel must not be negative.
		int current = _currentLevel;
		if ( current >= _levels.Length )
			current = _levels.Length - 1;
		
		return _levels[current];
	}

	public SegmentGLD GetRandomSegment()
	{
		// Goes through GetCurrentLevelDesign, so tutorial mode and clamping apply. Each call makes
		// a fresh draw.
		return GetCurrentLevelDesign().GetRandomtSegment();
	}

	public float GetCurrentSpeed()
	{
		// Unlike GetCurrentLevelDesign, this ignores IsTutorial and always reads _levels.
		float speed;
		int current = _currentLevel;
		if ( current >= _levels.Length )
		{
			current = _levels.Length - 1;
			speed = _levels[current].Speed;
			// Past the last level the speed grows by 0.1 per extra level from 6.8. CurrentLevel 13
			// gives 6.9, 20 gives 7.6, and from 24 on the result is held at 8. At index 12 the
			// else branch already gives 6.8, so there is no jump at the boundary.
			speed += 0.1f * (_currentLevel - _levels.Length + 1);
			if ( speed > 8 )
				speed = 8;
		}
		else
			speed = _levels[current].Speed;

		return speed;
	}

	#region Public propertyes
	
	public int CurrentLevel
	{
		get {
			return _currentLevel;
		}
		set  {
			// Any int is stored as given; clamping happens only when the value is read in the
			// methods above.
			_currentLevel = value;
		}
	}

	public bool IsTutorial
	{
		get {
			return _isTutorial;
		}
		set  {
			// Switches the design and segment draws to the tutorial without touching CurrentLevel,
			// so clearing the flag resumes the same level.
			_isTutorial = value;
		}
	}
	
	#endregion
}
