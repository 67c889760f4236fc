/*
 * Empty MonoBehaviour in the LANRIDOR namespace, with no members.
 */
using UnityEngine;
using FyberPlugin;

namespace LANRIDOR
{
    public class LANRIDORMenu : MonoBehaviour
    {
    }
}
