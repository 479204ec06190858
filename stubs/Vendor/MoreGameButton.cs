// Stand-in for the vendor cross-promotion SDK's MoreGameButton (global namespace): the "more
// games" button component; the game only finds it and shows or hides its object.
using UnityEngine;

public partial class MoreGameButton : MonoBehaviour
{
}
