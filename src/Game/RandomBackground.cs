/*
 * On each enable, picks a random background sprite from the resource locator, leaving the sprite
 * as it is when the manager, resources or renderer is missing.
 */
using UnityEngine;

namespace Dravidor.DrariRia.Game
{
  [RequireComponent(typeof(SpriteRenderer))]
  public class RandomBackground : MonoBehaviour
  {
    private void OnEnable()
    {
      Management.GameManager gm = Management.GameManager.Instance;
      if (gm == null)
      {
        return;
      }

      Management.ResourceLocator rs = gm.GameResources;
      if (rs == null)
      {
        return;
      }

      SpriteRenderer renderer = GetComponent<SpriteRenderer>();
      if (renderer == null)
      {
        return;
      }

      // The int overload excludes the maximum, so any index from 0 to Length - 1 can come up.
      int index = Random.Range(0, rs.backgrounds.Length);
      renderer.sprite = rs.backgrounds[index];
    }
  }
}
