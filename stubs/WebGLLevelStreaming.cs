// Stand-in for the web host's level streaming: every level is on disk here, so a level in the
// build's list is fully streamed and any other never streams.
using UnityEngine;

public static class WebGLLevelStreaming {
	public static bool CanStreamedLevelBeLoaded(int level) { return level >= 0 && level < Application.levels.Length; }
	public static float GetStreamProgressForLevel(int level) { return CanStreamedLevelBeLoaded(level) ? 1 : 0; }
}
