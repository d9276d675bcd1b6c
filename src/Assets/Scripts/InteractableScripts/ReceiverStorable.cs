/*
 * Lets dropped storable interactables snap into fixed slots of this receiver, with separate slot
 * lists for small, medium and big items. Extra-large items use the big slots, and only when
 * AllowExtraLarge is set. One size class is held at a time, tracked in storedInteractableSize. A
 * big or extra-large item needs this receiver and any sharedSpaceReceiver to be empty, and once
 * stored it blocks further drops. OnDragEndedOverThis claims a slot and calls SetOwners and
 * StoreInPosition on the item; OnReleasedStorable frees the slot. Start builds the availability
 * arrays and registers InteractablesStoredOnStart before any drop can work.
 */
using UnityEngine;

public class ReceiverStorable : MonoBehaviour, IDragAndDropEvents
{
    public Transform[] DestinationsSmall;
    public Transform[] DestinationsMedium;
    public Transform[] DestinationsBig;

    public InteractableStorable[] InteractablesStoredOnStart;

    public Door OwnerDoor;

    public float ReleasePositionInZ;

    public bool IsCovered;
    public bool AllowExtraLarge;
    
    [HideInInspector]
    public bool isStoringBigSize;

    public ReceiverStorable sharedSpaceReceiver;

    /// <summary>
    /// Per-slot free flags, parallel to the Destinations arrays and sized from them in Start.
    /// </summary>
    bool[] AvailableSpacesSmall;
    bool[] AvailableSpacesMedium;
    bool[] AvailableSpacesBig;

    IReceiverStorableEvents eventsReceiver;

    /// <summary>
    /// Count across all sizes; since one size class is stored at a time, it is also the count for
    /// that class.
    /// </summary>
    int numInteractablesStored;

    /// <summary>
    /// Size class currently held; reset to StorableSize.NULL when the last item leaves.
    /// </summary>
    StorableSize storedInteractableSize;

    public void OnDraggingOver(Interactable interactable)
    {

    }
    public void OnDragExit(Interactable interactable)
    {

    }

    public bool OnDragEndedOverThis(Interactable interactable)
    {
        // Items still grouped in a cluster are refused.
        if (interactable.InteractableCluster != null && interactable.InteractableCluster.IsInCluster)
            return false;

        if (isStoringBigSize || (sharedSpaceReceiver != null && sharedSpaceReceiver.isStoringBigSize))
            return false;

        // Only items without a receiver owner are accepted, so dropping an already stored item
        // returns false.
        if (interactable.InteractableStorable != null && interactable.InteractableStorable.receiverOwner == null)
        {
            Vector3 newDestination = Vector3.zero;

            // -1 when no slot of that size is found or the size is not accepted.
            int destinationPosition = GetFreePosition(interactable.InteractableStorable.Size);
            if (destinationPosition < 0)
                return false;

            // The slot index is written before the size checks below, so it stays set on the item
            // even when one of them returns false.
            interactable.InteractableStorable.OrderInReceiver = destinationPosition;

            switch (interactable.InteractableStorable.Size)
            {
                case StorableSize.SMALL:
                    // Mixing sizes is refused: a small item is rejected while medium or big items
                    // are stored.
                    if (storedInteractableSize == StorableSize.MEDIUM || storedInteractableSize == StorableSize.BIG)
                        return false;

                    // For example, with 3 small slots and 3 items stored, a fourth item is
                    // rejected here.
                    if (numInteractablesStored >= (DestinationsSmall.Length))
                        return false;
                    
                    newDestination = DestinationsSmall[destinationPosition].position;
                    AvailableSpacesSmall[destinationPosition] = false;
                    break;
                case StorableSize.MEDIUM:
                    if (storedInteractableSize == StorableSize.SMALL || storedInteractableSize == StorableSize.BIG)
                        return false;

                    if (numInteractablesStored >= (DestinationsMedium.Length))
                        return false;

                    newDestination = DestinationsMedium[destinationPosition].position;
                    AvailableSpacesMedium[destinationPosition] = false;
                    break;
                case StorableSize.BIG:
                    if (storedInteractableSize == StorableSize.SMALL || storedInteractableSize == StorableSize.MEDIUM)
                        return false;

                    if (numInteractablesStored >= (DestinationsBig.Length))
                        return false;

                    // A big item needs both this receiver and its shared partner to be empty.
                    if (!CanStoreBigSize() || (sharedSpaceReceiver != null && !sharedSpaceReceiver.CanStoreBigSize()))
                        return false;
                    
                    newDestination = DestinationsBig[destinationPosition].position;
                    AvailableSpacesBig[destinationPosition] = false;
                    isStoringBigSize = true;
                    break;

                case StorableSize.EXTRA_LARGE:
                    if (!AllowExtraLarge)
                        return false;

                    // The size test lets an extra-large item join big items, but the emptiness
                    // check below still requires an empty receiver.
                    if (storedInteractableSize == StorableSize.SMALL || storedInteractableSize == StorableSize.MEDIUM)
                        return false;

                    if (numInteractablesStored >= (DestinationsBig.Length))
                        return false;

                    if (!CanStoreBigSize() || (sharedSpaceReceiver != null && !sharedSpaceReceiver.CanStoreBigSize()))
                        return false;

                    newDestination = DestinationsBig[destinationPosition].position;
                    AvailableSpacesBig[destinationPosition] = false;
                    isStoringBigSize = true;
                    break;
            }

            // Recorded only after a slot is claimed, so later drops are matched against this size.
            storedInteractableSize = interactable.InteractableStorable.Size;
            interactable.InteractableStorable.SetOwners(this, OwnerDoor);
            interactable.InteractableStorable.StoreInPosition(newDestination, false);

            numInteractablesStored++;

            // Optional listener set through SetEventsReceiver; when it is null, no one is
            // notified.
            if (eventsReceiver != null)
                eventsReceiver.OnStoredInteractable(interactable);

            return true;
        }
        return false;
    }

    /// <summary>
    /// True only while nothing at all is stored, whatever the size.
    /// </summary>
    public bool CanStoreBigSize()
    {
        if (numInteractablesStored <= 0)
            return true;
        return false;
    }

    public void SetEventsReceiver(IReceiverStorableEvents newEventsReceiver)
    {
        eventsReceiver = newEventsReceiver;
    }

    public void OnReleasedStorable(Interactable interactable)
    {
        // Expects the item to be stored here. Its slot is freed using OrderInReceiver, and only
        // afterwards is that index cleared to -1.
        numInteractablesStored--;

        SetAvailableSpace(interactable.InteractableStorable, true);
        interactable.InteractableStorable.OrderInReceiver = -1;

        // Releasing a big or extra-large item reopens this receiver, and any receiver sharing its
        // space, for big items.
        if (interactable.InteractableStorable.Size == StorableSize.BIG || interactable.InteractableStorable.Size == StorableSize.EXTRA_LARGE)
            isStoringBigSize = false;

        if (numInteractablesStored <= 0)
            storedInteractableSize = StorableSize.NULL;

        if (eventsReceiver != null)
            eventsReceiver.OnReleasedInteractable(interactable);
    }

    /// <summary>
    /// For small and medium sizes, returns the lowest index whose availability flag is set. For big
    /// and extra-large sizes, returns the first index whose Destination Transform is assigned.
    /// Returns -1 when nothing matches.
    /// </summary>
    int GetFreePosition(StorableSize size)
    {
        switch(size)
        {
            case StorableSize.SMALL:
                for (int i = 0; i < DestinationsSmall.Length; i ++)
                {
                    if (AvailableSpacesSmall[i])
                       return i;
                }
            break;

            case StorableSize.MEDIUM:
                for (int i = 0; i < DestinationsMedium.Length; i ++)
                {
                    if (AvailableSpacesMedium[i])
                        return i;
                }
            break;

            case StorableSize.BIG:
                for (int i = 0; i < DestinationsBig.Length; i ++)
                {
                    if (DestinationsBig[i])
                        return i;
                }
            break;

            case StorableSize.EXTRA_LARGE:
                if (!AllowExtraLarge)
                    return -1;
                for (int i = 0; i < DestinationsBig.Length; i++)
                {
                    if (DestinationsBig[i])
                        return i;
                }
                break;
        }
        return -1;
    }

    void SetAvailableSpace(InteractableStorable interactableStorable, bool isAvailable)
    {
        switch(interactableStorable.Size)
        {
            case StorableSize.SMALL:
	            // Indexes beyond the slot array are skipped.
	            if (AvailableSpacesSmall.Length > interactableStorable.OrderInReceiver)
	                AvailableSpacesSmall[interactableStorable.OrderInReceiver] = isAvailable;
            break;

            case StorableSize.MEDIUM:
	            if (AvailableSpacesMedium.Length > interactableStorable.OrderInReceiver)
	                AvailableSpacesMedium[interactableStorable.OrderInReceiver] = isAvailable;
            break;

            case StorableSize.BIG:
	            if (AvailableSpacesBig.Length > interactableStorable.OrderInReceiver)
	            {
	                AvailableSpacesBig[interactableStorable.OrderInReceiver] = isAvailable;
	                // Freeing a big slot also clears isStoringBigSize, and filling one sets it.
	                isStoringBigSize = !isAvailable;
	            }
		    break;

            case StorableSize.EXTRA_LARGE:
                if (AvailableSpacesBig.Length > interactableStorable.OrderInReceiver)
                {
                    AvailableSpacesBig[interactableStorable.OrderInReceiver] = isAvailable;
                    isStoringBigSize = !isAvailable;
                }
                break;
        }
    }

    void Start()
    {
        AvailableSpacesSmall = new bool[DestinationsSmall.Length];
        AvailableSpacesMedium = new bool[DestinationsMedium.Length];
        AvailableSpacesBig = new bool[DestinationsBig.Length];

        for (int i = 0; i < AvailableSpacesSmall.Length; i++ )
        {
            AvailableSpacesSmall[i] = true;
        } 

        for (int i = 0; i < AvailableSpacesMedium.Length; i++)
        {
            AvailableSpacesMedium[i] = true;
        }

        for (int i = 0; i < AvailableSpacesBig.Length; i++)
        {
            AvailableSpacesBig[i] = true;
        }

        // Pre-placed items take slots 0, 1, 2… in array order, and the last item's size becomes
        // the stored size class; sizes are not checked here. For example, two small items mark
        // small slots 0 and 1 as taken and leave the count at 2.
        for (int i = 0; i < InteractablesStoredOnStart.Length; i ++)
        {
            InteractablesStoredOnStart[i].SetOwners(this, OwnerDoor);
            // Pre-placed items are stored at their own scene positions, not moved to a
            // Destination, and pass true where drops pass false.
            InteractablesStoredOnStart[i].StoreInPosition(InteractablesStoredOnStart[i].transform.position, true);
            


            InteractablesStoredOnStart[i].OrderInReceiver = i;
            storedInteractableSize = InteractablesStoredOnStart[i].Size;
            SetAvailableSpace(InteractablesStoredOnStart[i], false);
            numInteractablesStored++;
        }

    }
}
