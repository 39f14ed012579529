// Stand-in for the FreakLib helper library's music player: a component with nothing to play.
using UnityEngine;

namespace FreakLib.Music
{
    public class MusicPlayer : MonoBehaviour
    {
    }
}
