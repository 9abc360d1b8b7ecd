/*
 * Context for the spin reward dialog, carrying only its optional source.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinRewardDialogContext : DialogContext {
  public SpinRewardDialogContext(string from = null)
    : base(from) {
  }
}
