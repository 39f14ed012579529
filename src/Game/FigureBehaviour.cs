/*
 * A clickable figure in the grid. A click on an active figure in an undecided level starts a
 * flight to the lowest-index free correct or wrong box, chosen by IsCorrect, and deactivates the
 * figure at once. Each flight claims its box before moving, so overlapping flights land in
 * different boxes. Each flight lowers the matching score counter only when it lands.
 */
using System.Collections;
using System.Collections.Generic;
using FreakLib.Pooling;
using Dravidor.DrariRia.Management;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Dravidor.DrariRia.Game
{
  [RequireComponent(typeof(SpriteRenderer))]
  public class FigureBehaviour : MonoBehaviour, IPointerClickHandler
  {
    private SpriteRenderer _renderer;

    public bool IsCorrect { get; set; }

    public bool IsActive { get; set; }

    /// <summary>
    /// Lazy lookup, because SetupFigures sets sprites while the grid object is inactive and Awake
    /// has not run yet.
    /// </summary>
    public SpriteRenderer Renderer
    {
      get
      {
        if (_renderer == null)
        {
          _renderer = GetComponent<SpriteRenderer>();
        }

        return _renderer;
      }
    }

    private void Awake()
    {
      _renderer = GetComponent<SpriteRenderer>();
    }

    private IEnumerator CorrectClickCoroutine()
    {
      // play sound
      Pool.Borrow(GameManager.Instance.GameResources.correctClickSfxPrefab);

      Vector3 startPos = this.transform.position;
      CorrectBoxBehaviour cb = GameManager.Instance.Level.CurrentLevel.GetNextCorrectBox();
      cb.Used = true;
      Vector3 endPos = cb.transform.position;

      Vector3 startScale = this.transform.localScale;
      // Grid figures start at scale 0.5, so the flight shrinks them towards 0.25.
      Vector3 endScale = 0.5f * startScale;

      float timer = 0;
      float duration = 0.2f;
      while (timer < duration)
      {
        // Example: with a 0.2 s duration at 60 fps, t climbs by about 0.08 per frame until the
        // timer reaches 0.2.
        float t = timer / duration;
        Vector3 p = Vector3.Lerp(startPos, endPos, t);
        this.transform.position = p;

        Vector3 s = Vector3.Lerp(startScale, endScale, t);
        this.transform.localScale = s;

        yield return null;
        timer += Time.deltaTime;
      }

      this.transform.position = endPos;
      // The counter is lowered only after the figure has landed, not at the click.
      GameManager.Instance.Score.CorrectAttemptsLeft--;
    }

    private IEnumerator WrongClickCoroutine()
    {
      // play sound
      Pool.Borrow(GameManager.Instance.GameResources.wrongClickSfxPrefab);

      Vector3 startPos = this.transform.position;
      WrongBoxBehaviour wb = GameManager.Instance.Level.CurrentLevel.GetNextWrongBox();
      wb.Used = true;
      Vector3 endPos = wb.transform.position;

      Vector3 startScale = this.transform.localScale;
      Vector3 endScale = 0.5f * startScale;

      float timer = 0;
      float duration = 0.2f;
      while (timer < duration)
      {
        float t = timer / duration;
        Vector3 p = Vector3.Lerp(startPos, endPos, t);
        this.transform.position = p;

        Vector3 s = Vector3.Lerp(startScale, endScale, t);
        this.transform.localScale = s;

        yield return null;
        timer += Time.deltaTime;
      }

      this.transform.position = endPos;
      GameManager.Instance.Score.WrongAttemptsLeft--;
    }

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
      // Cleared after a click, so a figure is handled once per level.
      if (!IsActive)
      {
        return;
      }

      // Completed and Failed come from LevelBehaviour's score listeners and stop further clicks
      // once the level is decided.
      if (GameManager.Instance.Level.CurrentLevel.Completed || GameManager.Instance.Level.CurrentLevel.Failed)
      {
        return;
      }

      // Ignored while every wrong slot is claimed by flights that have not yet failed the level.
      if (!IsCorrect && System.Array.TrueForAll(GameManager.Instance.Level.CurrentLevel.WrongBoxes, (WrongBoxBehaviour b) => { return b.Used; }))
      {
        return;
      }

      if (IsCorrect)
      {
        StartCoroutine(CorrectClickCoroutine());
      }
      else
      {
        StartCoroutine(WrongClickCoroutine());
      }

      // Cleared right away rather than when the flight ends, so extra clicks during the 0.2 s
      // flight are ignored.
      IsActive = false;
    }

    #endregion
  }
}
