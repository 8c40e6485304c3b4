/*
 * Code-behind for a user control that exposes one settable string, OnTimerTick, to its markup.
 */
using System.Web.UI;

namespace Norrovo.Distributor.Web.Views.Shared.Controls
{
  public partial class Refresher : UserControl
  {
    public string OnTimerTick { get; set; }
  }
}
