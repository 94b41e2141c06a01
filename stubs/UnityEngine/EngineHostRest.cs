// A plain stand-in for the Unity engine (part of StarRaid's build; renders nothing, plays no sound):
// the host entry's share for input, screen, prefs, scene, resources and the other non-core state.
namespace UnityEngine
{
	public static partial class EngineHost
	{
		// Reset: input, screen, scene, resources, quit flag, listener volume, GL/Gizmos, shaders; the
		// prefs are read again from their file (a restart). Application's paths are kept.
		static partial void ResetRest()
		{
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			SceneManagement.SceneManager.Reset();
			AudioListener.Reset();
			GL.Reset();
			Gizmos.Reset();
			Shader.Reset();
		}

		// End of each step: keys pressed down and touches last one step.
		static partial void EndFrameRest()
		{
			Input.EndFrame();
		}

		static partial void RegisterResourceRest(string path, Object asset)
		{
			Resources.Register(path, asset);
		}
	}
}
