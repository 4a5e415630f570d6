// Stand-in for TNet (TNet.TNEventReceiver): the base of a script that handles TNet events. The game's
// NetworkManager derives from it and sets TNManager's event slots itself, so the base adds nothing.
using UnityEngine;

namespace TNet
{
    public abstract class TNEventReceiver : MonoBehaviour
    {
    }
}
