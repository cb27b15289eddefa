// Stand-in for libraries whose namespaces the game's files import but use nothing from. Compiled
// into the game itself, since a namespace with no types does not cross an assembly.
namespace PelneRio { }
namespace com.ootii.Geometry { }
namespace IFacebook.API { }
namespace IFacebook.Common { }
