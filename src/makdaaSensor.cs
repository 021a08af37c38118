/*
 * Forwards trigger contacts to the spider: the character takes damage, and a bullet counts as a
 * hit. Both checks run on every contact.
 */
using UnityEngine;

public class makdaaSensor : MonoBehaviour
{
    public makdaa m_makdaa;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals(Root.ins.character.tag))
        {
            m_makdaa.giveDamageToJon();
        }
        if (other.tag.Equals("bullet"))
        {
            m_makdaa.takeHitSpidey();
        }
    }
}
