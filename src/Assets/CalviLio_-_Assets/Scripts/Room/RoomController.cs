/*
 * Represents one room: its view root, the parent for loose interactables, and its characters and
 * audio sources. Entering shows the view, fades each source up to full volume over 0.5 s and
 * restores docked characters. Exiting hides the view and fades the sources down to silence.
 * Character.MoveToNewRoom keeps the character list current.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using ZenraNia;

public class RoomController : MonoBehaviour
{
    public Transform RoomView;
    public Transform InteractablesGroup;
    public int RoomNumber;

    public List<Character> RoomCharacters = new List<Character>();
    public List<AudioSource> RoomAudioSources = new List<AudioSource>(); 


    // Use this for initialization
    void Start ()
	{
	    // Every room except the current one starts hidden.
	    if (SceneController.instance.GetActualRoom() != this)
	    {
	        RoomView.gameObject.SetActive(false);
	    }
    }

    public void OnRoomEntered()
    {
        RoomView.gameObject.SetActive(true);
        foreach (var source in RoomAudioSources)
        {
            source.DOFade(1f, 0.5f);
        }

        foreach (var character in RoomCharacters)
        {
            // Restores docked characters only when this is the scene's current room.
            if (SceneController.instance.GetActualRoom() == this)
            {
                character.RestoreCharacterFromDock();
            }
        }
    }

    public void OnRoomExited()
    {
        RoomView.gameObject.SetActive(false);
        foreach (var source in RoomAudioSources)
        {
            source.DOFade(0f, 0.5f);
        }
    }

    public void AddAudioSource(AudioSource source)
    {
        RoomAudioSources.Add(source);
    }

    public void RemoveAudioSource(AudioSource source)
    {
        RoomAudioSources.Remove(source);
    }

    public void OnCharacterJoined(Character character)
    {
        // The character becomes a child of the room and takes this room's number.
        character.transform.SetParent(transform);
        character.ActualRoomNumber = RoomNumber;
        RoomCharacters.Add(character);
    }
    public void OnCharacterLeft(Character character)
    {
        RoomCharacters.Remove(character);
    }
}
