/*
 * Saves respawnPoint as the spawn point, then takes 100 health from the character.
 */
using UnityEngine;

public class killZoneC2 : MonoBehaviour
{
    public Transform respawnPoint;
    public void killAndRespawn()
    {
        Root.ins.gameC2.saveSpawnPoint(respawnPoint.position);
        Root.ins.character.affectHealth(-100);
    }
}
