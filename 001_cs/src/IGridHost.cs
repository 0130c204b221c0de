/*
 * Contract exposing a settable C1FlexGrid with changing and changed events, plus a
 * BeginUpdate/EndUpdate pair reported through IsUpdating.
 */
using System;
using C1.Win.FlexGrid;

internal interface IGridHost
{
  event EventHandler FlexGridChanging;
  event EventHandler FlexGridChanged;

  C1FlexGrid FlexGrid { get; set; }

  bool IsUpdating { get; }

  void BeginUpdate();
  void EndUpdate();
}
