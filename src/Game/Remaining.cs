/*
 * On each enable, rebuilds a centred row of sprites showing the correct figures that are still
 * active, that is, not yet clicked in the current level.
 */
using System;
using Dravidor.DrariRia.Management;
using UnityEngine;

namespace Dravidor.DrariRia.Game
{
  public class Remaining : MonoBehaviour
  {
    [SerializeField]
    private float _padding = 2.0f;
    [SerializeField]
    private float _yOffset = -3.0f;
    [SerializeField]
    private Vector3 _scale = Vector3.one;

    private void OnEnable()
    {
      for (int i = 0; i < transform.childCount; ++i)
      {
        // Destroy takes effect at the end of the frame, so child indices stay valid while this
        // loop runs.
        Destroy(transform.GetChild(i).gameObject);
      }

      FigureBehaviour[] allFigures = GameManager.Instance.Level.CurrentLevel.Grid.Elements;
      FigureBehaviour[] correctFigures = Array.FindAll<FigureBehaviour>(allFigures, (FigureBehaviour f) =>
      {
        return f.IsCorrect && f.IsActive;
      });

      for (int i = 0; i < correctFigures.Length; ++i)
      {
        GameObject go = new GameObject("Remaining figure " + i);
        go.transform.SetParent(this.transform);

        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = correctFigures[i].Renderer.sprite;
        renderer.sortingLayerName = "Foreground";

        go.transform.localPosition = (Vector3.right * i * _padding);
        go.transform.localScale = _scale;
      }

      // Shifts the row left by half its length and down by _yOffset; for example, 3 figures with
      // padding 2 sit at x -2, 0 and 2 and at y -3.
      transform.localPosition = ((correctFigures.Length - 1) * _padding / 2) * Vector3.left + _yOffset * Vector3.up;
    }
  }
}
