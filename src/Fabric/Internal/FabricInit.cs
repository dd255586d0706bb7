/*
 * Empty MonoBehaviour with no members, adding no behavior of its own.
 */
using UnityEngine;

namespace Fabric.Internal {
    public class FabricInit : MonoBehaviour {}
}
