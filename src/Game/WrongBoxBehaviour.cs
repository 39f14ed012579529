/*
 * Marks slots that wrongly clicked figures fly to; adds no members.
 */
namespace Dravidor.DrariRia.Game
{
  public class WrongBoxBehaviour : BoxBehaviour
  {

  }
}
