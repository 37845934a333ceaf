// [helpers] jobs: motion at the shrine, timing and spawning at the dukun's camp and the graves, audio helpers.
using System.Collections.Generic;
using System.Linq;
using CyneTro;
using FMODUnity;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class HelperSceneTests
{
    /// <summary>
    /// The 0.1-second wait lets the game react to the new position before the next step.
    /// </summary>
    static void Teleport(float x, float z) { GameplayScene.Player.transform.position = new Vector3(x, 0, z); Play.Run("wait 0.1"); }
    /// <summary>
    /// First waits until any charm already on screen is gone, then waits for the next one, so the
    /// charm returned is newly spawned.
    /// </summary>
    static GameObject Charm()
    {
        GameObject j;
        while (Play.Find("Jimat(Clone)") != null) Play.Run("wait 0");
        while ((j = Play.Find("Jimat(Clone)")) == null) Play.Run("wait 0");
        return j;
    }

    [Fact]
    public void MotionAtTheShrineAndOnCharmsAndEnemyCanvases()
    {
        WorldTests.ToGameplay();
        var shrine = Play.Find("Area1/Shrine").transform;
        Transform lantern = shrine.Find("Lantern"), wisp = shrine.Find("Wisp"), altar = shrine.Find("Altar"), marker = shrine.Find("Marker");
        var spin = wisp.GetComponent<RotatingObject>();
        // The wisp's random spin has a speed from 1 to 2 and a y rate from 90 to 180.
        Assert.True(spin.speedRot is >= 1 and <= 2 && spin.randomRotDirection.y is >= 90 and <= 180);
        Quaternion l0 = lantern.rotation, w0 = wisp.rotation;
        Play.Run("wait 0");
        // One frame turns the lantern 3 degrees.
        Assert.Equal(3f, Quaternion.Angle(l0, lantern.rotation), 0.01f);
        // Per frame the wisp turns its y rate times its speed over a 1/30-second step; for
        // example, 120 × 1.5 / 30 = 6 degrees.
        Assert.Equal(spin.randomRotDirection.y * spin.speedRot / 30, Quaternion.Angle(w0, wisp.rotation), 0.01f);

        var charm = Charm().transform;
        // The charm moves 0.8 along z within 0.2 seconds and then stops.
        var at = charm.position + new Vector3(0, 0, 0.8f);
        Play.Run("wait 0.2");
        Assert.Equal(at, charm.position);

        // The offering's interact prompt appears at this spot.
        Teleport(-10, 8);
        Assert.Contains("InteractPrompt/Name \"Sesajen\"", Play.Show());
        Play.Run("key E");
        float d = Vector3.Distance(wisp.position, altar.position);
        Play.Run("wait 1");
        // The wisp moves toward the altar at 2 units per second.
        Assert.Equal(d - 2, Vector3.Distance(wisp.position, altar.position), 0.001f);
        Play.Run("wait 0.7");
        // After 1.7 seconds the wisp has reached the altar and is shrinking.
        Assert.InRange(Vector3.Distance(wisp.position, altar.position), 0, 0.1f);
        Assert.InRange(wisp.localScale.x, 0.1f, 0.9f);
        Play.Run("wait 1");
        // A second later it is destroyed, and Unity's == treats a destroyed object as null.
        Assert.True(wisp == null);

        Play.Run("click CanvasHUD/Pause");
        l0 = lantern.rotation;
        // lo and hi start outside the bobbing range, so the first frame replaces both.
        float lo = 9, hi = 0;
        for (int i = 0; i < 60; i++) { Play.Run("wait 0"); lo = Mathf.Min(lo, marker.localPosition.y); hi = Mathf.Max(hi, marker.localPosition.y); }
        // While paused, the marker still bobs between 2.5 and 3.5, but the lantern stays still.
        Assert.Equal((2.5, 3.5), (System.Math.Round(lo, 3), System.Math.Round(hi, 3)));
        Assert.Equal(l0, lantern.rotation);
        Play.Run("click CanvasHUD/Pause");

        Teleport(0, 2);
        var canvas = Play.Find("Area1/EnemySpawner/Enemy_ENEMY_1(Clone)/Canvas").transform;
        // The enemy's canvas faces from itself toward the main camera.
        Assert.Equal((MainCamera.I.transform.position - canvas.position).normalized, canvas.forward);
    }

    [Fact]
    public void TimingAndSpawningAtTheDukunCampAndGraves()
    {
        Play.Start();
        Play.Run("wait 3");
        Play.Run("click CanvasMainMenu/Play");
        while (Play.Find("Area1") == null) Play.Run("wait 0");
        // The time at which the area first exists.
        float t0 = Time.time;
        var shots = new List<float>();
        Play.Find("Area1/DukunCamp/Dukun").GetComponent<LoopActionUtility>().actionEvent.AddListener(() => shots.Add(Time.time));
        Play.Run("wait 4");
        // The first action comes 0.5 to 1.04 seconds after the area appears. After that the period
        // is steady at 1 to 1.54 seconds, with gaps equal within 0.04 seconds.
        Assert.InRange(shots[0] - t0, 0.5f, 1.04f);
        Assert.InRange(shots[1] - shots[0], 1, 1.54f);
        Assert.Equal(shots[1] - shots[0], shots[2] - shots[1], 0.04f);

        var cells = Play.Find("Area1/Graves/Cells").transform;
        // The cells are three rows of two, named "Grid row, column" in that order.
        Assert.Equal(new[] { "Grid 0, 0", "Grid 0, 1", "Grid 1, 0", "Grid 1, 1", "Grid 2, 0", "Grid 2, 1" }, cells.Cast<Transform>().Select(t => t.name));
        // Grid 2, 1 sits at x = 2 × 1.5 = 3 and z = −1 × 1.5, so the spacing is 1.5 and z runs
        // negative.
        Assert.Equal(new Vector3(3, 0, -1.5f), cells.Find("Grid 2, 1").localPosition);
        Assert.False(Play.Find("Area1/Graves/Label").GetComponent<TMPro.TMP_Text>().enabled);

        var scarecrow = Play.Find("Area1/DukunCamp/Scarecrow");
        var charm = Charm();
        // The charm spawns at the dukun's position.
        Assert.Equal(Play.Find("Area1/DukunCamp/Dukun").transform.position, charm.transform.position);
        Play.Run("wait 0.95");
        Assert.True(charm != null);
        // It lasts about one second: present at 0.95 and gone by 1.05.
        Play.Run("wait 0.1");
        Assert.True(charm == null);
        // The scarecrow is hidden while the player is away.
        Assert.False(scarecrow.activeSelf);

        Teleport(0, 2);
        Assert.Contains("Enemy_ENEMY_1(Clone)/Canvas/Name", Play.Show());
        Teleport(12, -8);
        // The enemy's name shows only while the player is near it.
        Assert.DoesNotContain("Enemy_ENEMY_1(Clone)/Canvas/Name", Play.Show());
        // The scarecrow appeared on arrival, 0.1 seconds before Teleport returned.
        float shown = Time.time - 0.1f;
        Assert.True(scarecrow.activeSelf);
        var health = scarecrow.GetComponent<BaseHealth>();
        charm = Charm();
        float hp = health.curHealth;
        Play.Run("wait 0.4");
        Assert.True(charm == null);
        // The charm hit the scarecrow within 0.4 seconds for 5 damage out of 100.
        Assert.Contains($"Scarecrow/Canvas/HpBar/Value \"{hp - 5} / 100\"", Play.Show());
        while (scarecrow.activeSelf) Play.Run("wait 0");
        // The scarecrow stays for 3 seconds after appearing, within 0.04 seconds.
        Assert.Equal(3, Time.time - shown, 0.04f);
        Teleport(12, -3);
        Teleport(12, -8);
        // Leaving and coming back does not make it appear again.
        Assert.False(scarecrow.activeSelf);
    }

    [Fact]
    public void MusicAndSoundHelpers()
    {
        WorldTests.ToGameplay();
        var audio = AudioManager.I;
        var bgm = audio.bgmAudioSource;
        // Gameplay starts on the ambience track and keeps the menu music as the previous one.
        Assert.Equal((SceneHelpers.Ambience, Game.Content.menuMusic), (bgm.clip, audio.previousMusic));
        float v = bgm.volume;
        Play.Run("wait 1");
        // The music fades in by 0.2 per second.
        Assert.Equal(v + 0.2f, bgm.volume, 0.001f);
        // That second saw 18 moan clips played on the manager's own source.
        Assert.Equal(18, AudioSource.playLog.Count(r => r.source == audio.audioSource && SceneHelpers.Moans.Contains(r.clip)));

        Play.Run("click CanvasHUD/CanvasGameSpeed/SpeedButton");
        Assert.Same(audio.buttonSfx, AudioSource.playLog.Last().clip);
        // PlayRandomSound picks one of the given clips.
        audio.PlayRandomSound(SceneHelpers.Moans);
        Assert.Contains(AudioSource.playLog.Last().clip, SceneHelpers.Moans);

        var moan = Play.Find("Area1/EnemySpawner").GetComponentInChildren<PlayRandomSoundUtility>();
        moan.PlayLoopSoundFx(0.5f);
        Play.Run("wait 1.05");
        // With a 0.5-second repeat there are two plays within 1.05 seconds; after the cancel the
        // count stays at two.
        Assert.Equal(2, AudioSource.playLog.Count(r => r.source == moan.audioSource));
        moan.CancelInvokeRepeating();
        Play.Run("wait 1");
        Assert.Equal(2, AudioSource.playLog.Count(r => r.source == moan.audioSource));

        Teleport(4, -1);
        Play.Run("click Player/InteractPrompt/Interact");
        // Interacting here plays the pop sound.
        Assert.Contains(AudioSource.playLog, r => r.clip == SceneHelpers.PopSfx);
        Play.Run("wait 1");
        // Collects the gibberish lines from the first second; the next second must add none.
        var gibberish = AudioSource.playLog.Where(r => r.source.name == "Gibberish").ToList();
        Play.Run("wait 1");
        Assert.Equal(gibberish.Count, AudioSource.playLog.Count(r => r.source.name == "Gibberish"));
        Assert.InRange(gibberish.Count, 2, 4);
        // Each line starts 0.1 seconds after the previous clip ends.
        for (int i = 1; i < gibberish.Count; i++) Assert.Equal(gibberish[i - 1].clip.length + 0.1f, gibberish[i].startTime - gibberish[i - 1].startTime, 0.04f);

        var lights = Play.Find("MusicLighting").GetComponent<Volume>();
        float w = lights.weight;
        int flips = 0;
        for (int i = 0; i < 30; i++) { Play.Run("wait 0"); if (lights.weight != w) { flips++; w = lights.weight; } }
        // Over 30 frames the lighting volume's weight changes 4 or 5 times, and FMOD's last event
        // is MusicEvents[4].
        Assert.InRange(flips, 4, 5);
        Assert.Equal(SceneHelpers.MusicEvents[4], RuntimeManager.playLog.Last().path);

        while (bgm.volume < 1) Play.Run("wait 0");
        audio.ResetMusic();
        // ResetMusic restarts the ambience at once.
        Assert.Equal((SceneHelpers.Ambience, Time.unscaledTime), (AudioSource.playLog.Last().clip, AudioSource.playLog.Last().startTime));
        audio.FadeOutMusic(bgm, 1);
        Play.Run("wait 0.5");
        // FadeOutMusic over 1 second is at half volume after 0.5 seconds.
        Assert.Equal(0.5f, bgm.volume, 0.04f);
        Play.Run("wait 0.6");
        // Then the track stops and its volume goes back to 1.
        Assert.Equal((false, 1f), (bgm.isPlaying, bgm.volume));

        Teleport(0, 9);
        // Entering the boss area swaps to boss music and keeps ambience as the previous track;
        // leaving swaps them back.
        Assert.Equal((SceneHelpers.BossMusic, SceneHelpers.Ambience), (bgm.clip, audio.previousMusic));
        Teleport(0, -3);
        Assert.Equal((SceneHelpers.Ambience, SceneHelpers.BossMusic), (bgm.clip, audio.previousMusic));
        Play.Run("click CanvasHUD/Gacha");
        Play.Run("click CanvasHUD/CanvasGacha/Content/GACHA_1X");
        // A gacha pull pauses the music, and closing the banner resumes it.
        Assert.Equal((true, false), (audio.isMusicPause, bgm.isPlaying));
        Play.Run("click CanvasHUD/CanvasGacha/Close");
        Assert.Equal((false, true), (audio.isMusicPause, bgm.isPlaying));

        // The FMOD event playing before the move.
        var calm = RuntimeManager.playLog.Last();
        Teleport(0, 40);
        // Far out at z 40, MusicEvents[3] starts and the earlier event stops.
        Assert.Equal((SceneHelpers.MusicEvents[3], false), (RuntimeManager.playLog.Last().path, calm.playing));
    }
}
