using System.Windows.Forms;
using C1.Win.Themes.Shared;
using C1.Win.FlexGrid;
using System.Timers;

namespace C1.Win.FlexGrid
{
}
