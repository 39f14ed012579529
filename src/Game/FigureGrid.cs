using UnityEngine;

namespace Dravidor.DrariRia.Game
{
  public class FigureGrid : MonoBehaviour
  {
    private FigureBehaviour[] _figureGrid;

    /// <summary>
    /// Filled lazily from the children, inactive ones included. SetupFigures shuffles this same
    /// array in place, so it holds the shuffled order afterwards.
    /// </summary>
    public FigureBehaviour[] Elements
    {
      get
      {
        if (_figureGrid == null)
        {
          _figureGrid = GetComponentsInChildren<FigureBehaviour>(true);
        }

        return _figureGrid;
      }

      set
      {
        _figureGrid = value;
      }
    }
  }
}
