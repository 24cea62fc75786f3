/*
 * Routes TouchScript gestures to the novel player. A tap or flick is ignored while the backlog is
 * open or a scenario wait is running. Otherwise a tap either finishes text that is still typing
 * or, once the text is complete, moves to the next scenario line if any remain. A flick with a
 * negative screen y component opens the backlog.
 */
using UnityEngine;
using TouchScript.Gestures;

public class NovelInputGesture : MonoBehaviour
{
  private void Start()
  {
    // TapGesture and FlickGesture must both be on this GameObject, or GetComponent returns null
    // and subscribing throws.
    TapGesture tap = GetComponent<TapGesture>();
    tap.Tapped += HandleTapped;
    FlickGesture flick = GetComponent<FlickGesture>();
    flick.Flicked += HandleFlicked;
  }

  private void HandleTapped(object sender, System.EventArgs e)
  {
    Debug.Log ("<color=red>⊂(´・ω・`)⊃ Tap!!</color>");
    if(SingletonMonoBehaviour<BackLogManager>.Instance.backlogMode)
      return;
    if(SingletonMonoBehaviour<ScenarioManager>.Instance.m_waitFlg)
      return;
    if(SingletonMonoBehaviour<TextControllManager>.Instance.IsComplete)
    {
      //次の行へ進む
      if(SingletonMonoBehaviour<ScenarioManager>.Instance.m_currentLine < SingletonMonoBehaviour<ScenarioManager>.Instance.m_scenarios.Length)
        SingletonMonoBehaviour<ScenarioManager>.Instance.RequestNextLine();
    }
    else
    {
      //テキストが表示しきっていない場合
      SingletonMonoBehaviour<TextControllManager>.Instance.ForceCompleteDisplayText();
    }
  }

  private void HandleFlicked(object sender, System.EventArgs e)
  {
    Debug.Log ("<color=blue>⊂(´・ω・`)⊃ Flick!</color>");
    var gesture = (sender as FlickGesture);
    var flickVector = gesture.ScreenFlickVector;
    if(SingletonMonoBehaviour<BackLogManager>.Instance.backlogMode)
      return;
    if(SingletonMonoBehaviour<ScenarioManager>.Instance.m_waitFlg)
      return;
    if(flickVector.y < 0)
    {
      SingletonMonoBehaviour<BackLogManager>.Instance.Show();
    }
  }
}
