/*
 * Marks slots that correctly clicked figures fly to; adds no members.
 */
namespace Dravidor.DrariRia.Game
{
  public class CorrectBoxBehaviour : BoxBehaviour
  {

  }
}
