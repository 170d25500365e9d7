// Stand-in for Master Audio (DarkTonic.MasterAudio), a sound device: PlaySound prints the sound it would play.
namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static void PlaySound(string sound) => System.Console.WriteLine("sound " + sound);
    }

    public class DynamicSoundGroupCreator : UnityEngine.MonoBehaviour { public bool removeGroupsOnSceneChange = true; }
}
