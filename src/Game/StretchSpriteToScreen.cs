/*
 * Scales the sprite so it exactly covers the camera's orthographic view, every frame and in edit
 * mode too.
 */
using UnityEngine;

namespace Dravidor.DrariRia.Game
{
  [RequireComponent(typeof(SpriteRenderer))]
  [ExecuteInEditMode]
  public class StretchSpriteToScreen : MonoBehaviour
  {
    [SerializeField]
    private Camera _camera;

    private Transform _transform;
    private SpriteRenderer _renderer;

    private void Awake()
    {
      _transform = transform;
      _renderer = GetComponent<SpriteRenderer>();

      if (_camera == null)
      {
        _camera = Camera.main;
      }
    }

    private void Update()
    {
      _transform.localScale = Vector3.one;

      float width = _renderer.sprite.bounds.size.x;
      float height = _renderer.sprite.bounds.size.y;

      float worldScreenHeight = _camera.orthographicSize * 2.0f;
      float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

      // Example: size 5 at 16:9 gives a 17.8 by 10 view, so a 20 by 10 sprite scales to about 0.89
      // by 1.
      _transform.localScale = new Vector3(worldScreenWidth / width, worldScreenHeight / height, 1);
    }
  }
}
