/*
 * Holds the figures the player must find; Elements gathers child FigureBehaviours, inactive
 * included, on first access and caches that array.
 */
using UnityEngine;

namespace Dravidor.DrariRia.Game
{
  public class CorrectFigureList : MonoBehaviour
  {
    private FigureBehaviour[] _figureList;

    public FigureBehaviour[] Elements
    {
      get
      {
        if (_figureList == null)
        {
          _figureList = GetComponentsInChildren<FigureBehaviour>(true);
        }

        return _figureList;
      }
    }
  }
}
