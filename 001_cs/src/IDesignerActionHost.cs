/*
 * Contract for a host that adds, refreshes and shows designer actions through a
 * DesignerActionUIService.
 */
using System.ComponentModel.Design;

internal interface IDesignerActionHost
{
  DesignerActionUIService DesignerActionService { get; }

  void AddActions();

  void RefreshActions();

  bool CanShowActions();

  void ShowActions();
}
