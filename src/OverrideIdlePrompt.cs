/*
 * Marks the title screen's idle prompt as played by setting a shared static flag whenever OnClick
 * is called.
 */
using UnityEngine;

public class OverrideIdlePrompt : MonoBehaviour
{
  void OnClick()
  {
    TitleScreenInit.hasIdlePromptPlayed = true;
  }
}
