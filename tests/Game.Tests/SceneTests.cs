using System.Linq;
using UnityEngine;
using Xunit;
using ZenraNia;

/// <summary>The game scene's pieces around the rooms: dock, day/night, curtains, lamps, clothes and effects.</summary>
public class SceneTests : GameTest
{
    readonly GameManager manager;
    CharacterSelectionDock Dock { get { return SceneController.instance.characterSelectionDock; } }

    public SceneTests()
    {
        manager = Program.Start();
        Engine.Run(5f);
        GameUIManager.instance.OnTapOnPlayButton();
        Engine.Run(10.5f);
    }

    void ToRoom2WithDockOpen()
    {
        GameUIManager.instance.OnTapChangeRoomButton(1);
        Engine.Run(1.2f);
        Play.Tap(Dock.slider.transform.position);
        Engine.Run(1f);
    }

    [Fact]
    public void DockTapOpensItWithTheCharactersOfOtherRoomsAndARoomChangeClosesIt()
    {
        ToRoom2WithDockOpen();
        Assert.True(Dock.slider.dockOpened);
        Assert.Equal(0.83f, Dock.slider.dockTransform.localPosition.y, 2);
        CharacterSelectionButton[] buttons = Dock.characterSelectionButtons.ToArray();
        Assert.All(buttons, b => Assert.Same(b.view, b.originalCharacter.transform.parent));
        Assert.All(buttons, b => Assert.True(b.originalCharacter.isCharacterInDock));

        Play.Tap(Dock.slider.transform.position);
        Engine.Run(0.6f);
        Assert.False(Dock.slider.dockOpened);
        Assert.All(buttons, b => Assert.Equal(-1.3f, b.view.localPosition.y, 2));

        Play.Tap(Dock.slider.transform.position);
        Engine.Run(0.6f);
        GameUIManager.instance.OnTapChangeRoomButton(1);
        Engine.Run(1.2f);
        Assert.False(Dock.slider.dockOpened);
    }

    [Fact]
    public void DraggingAButtonUpPullsItsCharacterIntoTheRoomUnderTheFinger()
    {
        ToRoom2WithDockOpen();
        CharacterSelectionButton button = Dock.characterSelectionButtons[2];
        Character son = button.originalCharacter;
        Vector3 start = button.touchDetector.transform.position;

        Play.Drag(start, Play.Above(start, 300f));
        Assert.Contains(son, SceneController.instance.GetRoom(2).RoomCharacters);
        Assert.Same(SceneController.instance.GetRoom(2).transform, son.transform.parent);
        Assert.True(son.GetComponent<Interactable>().DragAndDrop.IsDragging);
        Assert.Contains(EffectsController.instance.DustParticles.GetComponentsInChildren<ParticleSystem>(), p => p.isPlaying);
        Assert.False(button.gameObject.activeSelf);

        Vector3 before = son.transform.position;
        Play.MoveTo(new Vector3(21f, 2.5f, 0f));
        Assert.True(Vector3.Distance(before, son.transform.position) > 0.5f);
        Play.Release();
    }

    [Fact]
    public void CharacterDroppedOnTheOpenDockGoesBackToItsButton()
    {
        ToRoom2WithDockOpen();
        CharacterSelectionButton button = Dock.characterSelectionButtons[2];
        Character son = button.originalCharacter;
        Vector3 start = button.touchDetector.transform.position;
        Play.DragAndDrop(start, Play.Above(start, 300f));
        Engine.Run(1f);
        Assert.Contains(son, SceneController.instance.GetRoom(2).RoomCharacters);

        CharacterSelectionButton neighbour = Dock.characterSelectionButtons[3];
        Play.DragAndDrop(son.transform.position, Play.Below(neighbour.leftCollider.transform.position));
        Engine.Run(0.5f);
        Assert.DoesNotContain(son, SceneController.instance.GetRoom(2).RoomCharacters);
        Assert.True(button.gameObject.activeSelf);
        Assert.Same(button.view, son.transform.parent);
    }
}
