/*
 * Marks a spawn point with its team side and its index within that side.
 */
using UnityEngine;

public class PVPzone : MonoBehaviour
{
    public enum Team
    {
        SideA = 0,
        SideB = 1,
        EndPos = 2
    }

    public PVPzone.Team team;
    public int index;
}
