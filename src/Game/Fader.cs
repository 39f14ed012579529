/*
 * Fades a black sprite overlay. FadeOut raises alpha from 0 to 1 to cover the view, and FadeIn
 * lowers it to 0 to reveal it. The public wrappers cancel this component's running coroutines
 * first, while LevelBehaviour yields the coroutine methods directly.
 */
using System.Collections;
using UnityEngine;

namespace Dravidor.DrariRia.Game
{
  [RequireComponent(typeof(SpriteRenderer))]
  public class Fader : MonoBehaviour
  {
    private SpriteRenderer _renderer;

    private void Awake()
    {
      _renderer = GetComponent<SpriteRenderer>();
    }

    public void FadeOut(float duration)
    {
      StopAllCoroutines();
      StartCoroutine(FadeOutCoroutine(duration));
    }

    public void FadeIn(float duration)
    {
      StopAllCoroutines();
      StartCoroutine(FadeInCoroutine(duration));
    }

    public IEnumerator FadeOutCoroutine(float duration)
    {
      float time = 0;

      // Time advances after the yield, so the first frame shows the start value exactly; with a
      // duration of 0 or less the loop is skipped.
      while (time < duration)
      {
        float t = time / duration;
        float alpha = Mathf.Lerp(0, 1, t);
        SetAlpha(alpha);
        yield return null;
        time += Time.deltaTime;
      }

      // The last frame's t stays below 1, so this sets the exact end value.
      SetAlpha(1);
    }

    public IEnumerator FadeInCoroutine(float duration)
    {
      float time = 0;

      while (time < duration)
      {
        float t = time / duration;
        float alpha = Mathf.Lerp(1, 0, t);
        SetAlpha(alpha);
        yield return null;
        time += Time.deltaTime;
      }

      SetAlpha(0);
    }

    public void SetAlpha(float alpha)
    {
      Color c = Color.black;
      c.a = alpha;
      _renderer.material.color = c;
    }
  }
}
