public enum WashingMachineState : int
{
  CLOSED,
  WAITING_CLOTHES,
  WAITING_DETERGENT,
  WORKING
}
