// Stand-in for Unity (UnityEngine): the host program (example/) and the tests reach the engine's inner state, as Unity's host does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("example")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]
