/// <summary>
/// Orchard states, numbered from 0 to 3 in declared order, ending with DONE.
/// </summary>
public enum OrchardState : int
{
    WAITING_SHOVEL, WAITING_SEEDS, WAITING_WATER, DONE
}
