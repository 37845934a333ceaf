// [story] jobs: the tutorial popup and tutorial object, the NPC's dialogue.
using CyneTro;
using UnityEngine;
using Xunit;

public class StoryTests
{
    /// <summary>
    /// Path prefixes under which the tutorial popup and the dialogue box appear in Play.Show
    /// output.
    /// </summary>
    const string Tutor = "UIManager/CanvasTutorialPopup/", Talk = "UIManager/CanvasDialogue/";
    /// <summary>
    /// The 0.1-second wait lets trigger zones and the interact prompt react to the new position.
    /// </summary>
    static void Teleport(Vector3 at) { GameplayScene.Player.transform.position = at; Play.Run("wait 0.1"); }

    [Fact]
    public void FirstPlayShowsTheTutorialOnceAndTheSignTeachesItsOwn()
    {
        Play.Start();
        Play.Run("wait 3");
        Play.Run("click CanvasMainMenu/Play");
        // The tutorial is not shown the moment Play is clicked; it appears after a further 0.4
        // seconds.
        Assert.DoesNotContain(Tutor, Play.Show());
        Play.Run("wait 0.4");
        var shown = Play.Show();
        Assert.Contains(Tutor + "Title \"Berjalan\"", shown);
        Assert.Contains(Tutor + "Page \"Pg. 1/3\"", shown);
        // The first page of the three-page tutorial has no Close button, so the player pages
        // forward to the third page and back to the second before closing.
        Assert.DoesNotContain(Tutor + "Close", shown);
        Assert.Equal("tutor_walk", CanvasTutorialPopup.I.tutorScreenshotImage.sprite.name);
        Play.Run("click " + Tutor + "Next");
        Assert.Contains("[video] " + Tutor + "Video playing tutor_attack", Play.Show());
        Play.Run("click " + Tutor + "Next");
        Play.Run("click " + Tutor + "Prev");
        Assert.Contains(Tutor + "Page \"Pg. 2/3\"", Play.Show());
        Play.Run("click " + Tutor + "Close");
        Play.Run("wait 2");

        var sign = Play.Find("Area1/TutorialSpot/TutorialSign");
        Assert.True(sign.activeSelf);
        // Standing at (-4, 0, -3) brings the sign's interact prompt up.
        Teleport(new Vector3(-4, 0, -3));
        Play.Run("click Player/InteractPrompt/Interact");
        Play.Run("wait 0.4");
        shown = Play.Show();
        Assert.Contains(Tutor + "Title \"Interaksi\"", shown);
        // The sign's own tutorial has a single page, so it offers Close and no Next.
        Assert.Contains(Tutor + "Close", shown);
        Assert.DoesNotContain(Tutor + "Next", shown);
        // The sign is destroyed once it has taught its tutorial, and a destroyed Unity object
        // compares equal to null.
        Assert.True(sign == null);

        // On a restart from the same save the first tutorial is already completed, so no popup
        // appears and the sign starts inactive.
        WorldTests.ToGameplay(Play.SaveDir);
        Assert.DoesNotContain(Tutor, Play.Show());
        Assert.True(TutorialManager.I.GetTutorialData(StoryScene.FirstTutorial).isCompleted);
        sign = Play.Find("Area1/TutorialSpot/TutorialSign");
        Assert.False(sign.activeSelf);
        // Reactivating the sign destroys it within 0.1 seconds, so a completed sign cannot be used
        // again.
        sign.SetActive(true);
        Play.Run("wait 0.1");
        Assert.True(sign == null);
    }

    [Fact]
    public void NpcSpeechTypesOffersChoicesAndFadesOut()
    {
        WorldTests.ToGameplay();
        var npc = GameplayScene.Areas[0].transform.Find("NPC").GetComponent<DialogueController>();
        // Counts how many times onDoneSpeech is raised, to check that the event fires once per
        // conversation and only after the fade-out.
        int done = 0;
        npc.onDoneSpeech.AddListener(() => done++);
        Teleport(new Vector3(4, 0, -1));
        Play.Run("click Player/InteractPrompt/Interact");
        var box = CanvasDialogue.Instance;
        Assert.Contains(Talk + "Speaker \"???\"", Play.Show());
        Assert.Equal(("Talk", "Pop"), (npc.animator.currentState, box.dialogueCanvasAnim.currentState));
        Play.Run("key Space");
        // A Space press shortly after the box opens leaves the text still typing, between one and
        // five characters long.
        Assert.InRange(box.dialogueText.text.Length, 1, 5);
        Play.Run("wait 0.2");
        // After 0.2 seconds a second Space skips the typing and shows the whole first line.
        Play.Run("key Space");
        Assert.Contains(Talk + "Message \"Psst... kamu di sana!\"", Play.Show());
        // The vertical axis is held while the dialogue advances, yet the player stays frozen and
        // does not move.
        Play.Run("axis Vertical 1");
        Play.Run("key Space");
        Play.Run("axis Vertical 0");
        Assert.True(PlayerManager.I.playerFreeze);
        Assert.Equal(new Vector3(4, 0, -1), GameplayScene.Player.transform.position);
        // Across ten single-frame steps the typed text must never end inside an unclosed rich-text
        // tag, so tags are revealed whole and not character by character.
        for (int i = 0; i < 10; i++) { Play.Run("wait 0"); Assert.DoesNotMatch("<[^>]*$", box.dialogueText.text); }
        Assert.Contains(Talk + "Speaker \"Pak Lurah\"", Play.Show());
        // The speaker name for this line is coloured (255, 160, 0).
        Assert.Equal((Color)new Color32(255, 160, 0, 255), box.activeSpeakerText.color);
        Play.Run("wait 2");
        Play.Run("key Space");
        var shown = Play.Show();
        Assert.Contains(Talk + "Choices/Choice1 \"Siap!\"", shown);
        Assert.Contains(Talk + "Choices/Choice2 \"Nanti dulu\"", shown);
        // Picking the second choice leads, after 1.5 seconds, to a line spoken by "Pendekar".
        Play.Run("click " + Talk + "Choices/Choice2");
        Play.Run("wait 1.5");
        Assert.Contains(Talk + "Speaker \"Pendekar\"", Play.Show());
        Play.Run("click " + Talk + "Continue");
        // Continue starts the canvas fade-out, but onDoneSpeech has not fired yet.
        Assert.Equal(("Fade Out", 0), (box.dialogueCanvasAnim.currentState, done));
        Play.Run("wait 0.4");
        // 0.4 seconds later the event has fired once, the NPC has switched to a looping dialogue
        // and its animator is back to Idle.
        Assert.Equal((1, DialogueType.LOOP_DIALOGUE, "Idle"), (done, npc.dialogueType, npc.animator.currentState));
        Play.Run("wait 0.1");
        Assert.False(box.gameObject.activeSelf);
        Assert.False(PlayerManager.I.playerFreeze);

        // With an empty dialogue group, interacting raises onDoneSpeech at once and never opens
        // the box.
        npc.ChangeDialogue(ScriptableObject.CreateInstance<DialogueGroupSo>());
        Play.Run("click Player/InteractPrompt/Interact");
        Assert.Equal(2, done);
        Assert.False(box.gameObject.activeSelf);
    }
}
