/*
 * Writes the current LivesLeft into the TextMesh each time the object is enabled; the text does
 * not change while it stays enabled.
 */
using Dravidor.DrariRia.Management;
using UnityEngine;

namespace Dravidor.DrariRia.Game
{
  [RequireComponent(typeof(TextMesh))]
  public class LivesDisplay : MonoBehaviour
  {
    private TextMesh _text;

    private TextMesh Text
    {
      get
      {
        if (_text == null)
        {
          _text = GetComponent<TextMesh>();
        }

        return _text;
      }
    }

    private void OnEnable()
    {
      // Skips the update while no score handler is available.
      if (GameManager.Instance == null ||
        GameManager.Instance.Score == null) {
        return;
      }

      string livesAmount = GameManager.Instance.Score.LivesLeft.ToString();
      Text.text = livesAmount;
    }
  }
}
