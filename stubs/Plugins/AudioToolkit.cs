// Stand-in for Audio Toolkit's AudioController and AudioObject. No sound is output and any audio
// item name plays: it keeps what is playing (sounds until stopped, one music track), the category
// and global volumes, and prints `sound: play NAME` / `sound: stop NAME`. As the controller object
// of each scene, it starts afresh when a level loads (each scene applies the saved volumes again).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioObject
{
    public string audioID;
    public void FadeIn(float fadeInTime) { }
    public void Stop() { Stop(0f); }
    public void Stop(float fadeOutLength) { AudioController.Playing.Remove(this); }
}

public class AudioController : MonoBehaviour
{
    internal static readonly List<AudioObject> Playing = new List<AudioObject>();
    internal static readonly Dictionary<string, float> CategoryVolumes = new Dictionary<string, float>();
    internal static AudioObject Music;
    internal static bool MusicPaused;
    internal static float GlobalVolume = 1f;

    internal static void Reset()
    {
        Playing.Clear(); CategoryVolumes.Clear(); Music = null; MusicPaused = false; GlobalVolume = 1f;
    }

    public static AudioObject Play(string audioID)
    {
        var sound = new AudioObject { audioID = audioID };
        Playing.Add(sound);
        Engine.Print("sound: play " + audioID);
        return sound;
    }
    public static AudioObject Play(string audioID, Transform parentObj) { return Play(audioID); }
    public static AudioObject Play(string audioID, Vector3 worldPosition) { return Play(audioID); }
    public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj) { return Play(audioID); }

    public static bool Stop(string audioID) { return Stop(audioID, 0f); }
    public static bool Stop(string audioID, float fadeOutLength)
    {
        var found = Playing.Where(s => s.audioID == audioID).ToList();
        foreach (var s in found) s.Stop();
        if (Music != null && Music.audioID == audioID) { Music = null; found.Add(null); }
        Engine.Print("sound: stop " + audioID);
        return found.Count > 0;
    }

    public static bool IsPlaying(string audioID)
    {
        return Playing.Any(s => s.audioID == audioID) || (Music != null && Music.audioID == audioID);
    }

    public static AudioObject PlayMusic(string audioID)
    {
        Music = new AudioObject { audioID = audioID };
        MusicPaused = false;
        Engine.Print("sound: play " + audioID);
        return Music;
    }
    public static bool StopMusic(float fadeOut)
    {
        if (Music == null) return false;
        Engine.Print("sound: stop " + Music.audioID);
        Music = null;
        return true;
    }
    public static bool PauseMusic(float fadeOut) { MusicPaused = Music != null; return MusicPaused; }
    public static bool UnpauseMusic(float fadeIn) { bool was = MusicPaused; MusicPaused = false; return was; }

    public static void SetCategoryVolume(string name, float volume) { CategoryVolumes[name] = volume; }
    public static float GetCategoryVolume(string name) { float v; return CategoryVolumes.TryGetValue(name, out v) ? v : 1f; }
    public static void SetGlobalVolume(float volume) { GlobalVolume = volume; }
    public static float GetGlobalVolume() { return GlobalVolume; }
}
