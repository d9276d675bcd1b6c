/*
 * Singleton that runs eight rooms laid out along the camera's X axis, background music rotation
 * and per-room time analytics. ChangeRoom rejects targets outside 0–7 and posts the time spent in
 * the room being left. It enters the new room at once, pauses the game and slides the camera. When
 * the tween finishes it exits the old room and resumes play. PlayMusic reschedules itself with
 * Invoke at the end of each clip, so tracks play one after another.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using ZenraNia;

public class SceneController : Singleton<SceneController>
{
    public RoomController[] RoomList = new RoomController[8];
    public CharacterSelectionDock characterSelectionDock;
    public AudioClip[] Musics;
    public MeshRenderer Glow;
    /// <summary>
    /// The camera's X position is roomDistance times the room index; room 3, for example, sits at
    /// 28.5.
    /// </summary>
    private const float roomDistance = 9.5f;
    private int actualRoom = 1;
    private Material glowMaterial;
    private bool isFirstTime = true;
    private int previousRoom;
    private float lastPlayingTimestamp;
    private AudioSource backgroundMusic;
    private int actualMusicNumber;

	// Use this for initialization
	void Start ()
    {
        glowMaterial = Glow.sharedMaterial;

	    // Starts at -1 because PlayMusic increments before it plays, so the first track is index
	    // 0.
	    actualMusicNumber = -1;
	    PlayMusic();
        // Every RoomList entry must be assigned, since each one is exited here before room 1 is
        // entered.
        for (var i = 0; i < RoomList.Length; i++)
        {
            RoomList[i].OnRoomExited();
        }
        RoomList[1].OnRoomEntered();
    }

    public RoomController GetActualRoom()
    {
        return RoomList[actualRoom];
    }

    public RoomController GetRoom(int roomNumber)
    {
        return RoomList[roomNumber];
    }

    public int GetActualRoomNumber()
    {
        return actualRoom;
    }

    public void ChangeRoom(int roomDelta)
    {
        var newRoom = actualRoom + roomDelta;
        // For example, at room 7 a delta of +1 gives 8, which is rejected with no state change.
        if (newRoom > 7 || newRoom < 0) return;
        SavePlayingTimeAnalytics();
        previousRoom = actualRoom;
        actualRoom = newRoom;

        // The new room is shown before the tween so that both rooms are visible during the slide;
        // the old one is hidden in OnComplete.
        RoomList[actualRoom].OnRoomEntered();

        GameManager.instance.SetGameState(GameState.Paused);

        Camera.main.transform.DOLocalMoveX(roomDistance * newRoom, 1f).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            RoomList[previousRoom].OnRoomExited();
            characterSelectionDock.OnRoomChanged();

	        // Play resumes only if the state is still Paused, so a state set elsewhere during the
	        // tween is kept.
	        if (GameManager.instance.gameState == GameState.Paused)
	        GameManager.instance.SetGameState(GameState.Playing);
        });

        characterSelectionDock.slider.CloseDock(true);
    }

    public void ChangeMusic(int newMusic)
    {
        backgroundMusic.DOFade(0, 0.5f).OnComplete(() =>
        {
            backgroundMusic.Stop();
            backgroundMusic.volume = 1;
            // Subtracts one because PlayMusic increments first; for example, ChangeMusic(2) stores
            // 1 and then plays index 2.
            actualMusicNumber = newMusic - 1;
            PlayMusic();
        });
    }

    public void StartCountingTime()
    {
        lastPlayingTimestamp = Time.time;
    }
    private void SavePlayingTimeAnalytics()
    {
        // Measures time since StartCountingTime or the last room change and reports it under the
        // room being left.
        var playingTime = Time.time - lastPlayingTimestamp;
        lastPlayingTimestamp = Time.time;
        GameManager.instance.analyticsKit.Post("TimeSpentInRoom", new Dictionary<string, object>
    {
        {"RoomNumber", actualRoom.ToString() },
        {"TimeSpent", playingTime }
    });
    }

    private void PlayMusic()
    {
        // Cycles through indices 0, 1 and 2 and then wraps back to 0.
        actualMusicNumber++;
        if (actualMusicNumber >= 3)
        {
            actualMusicNumber = 0;
        }
        backgroundMusic = GameManager.instance.soundKit.PlayClip(Musics[actualMusicNumber], SoundKitChannel.MUSIC_CHANNEL);
        // Cancelling any pending call before scheduling the next one leaves only one timer, firing
        // after the current clip's length.
        CancelInvoke("PlayMusic");
        Invoke("PlayMusic", Musics[actualMusicNumber].length);
    }
}
