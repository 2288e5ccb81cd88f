/*
 * Names the same three toggles as RemotePadCommand, in the same order, then None.
 */
namespace SelnoNia.OR360_Core
{
  public enum RemotePadCustomCommand360
  {
    ToggleResultWindow,
    TogglePresentationWindow,
    ToggleChartValueFormat,
    None
  }
}
