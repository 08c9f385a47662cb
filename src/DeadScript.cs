/*
 * Handles a dead character's body. Damage pushes the body sideways by dir and upward by 3000, then
 * after 2.5 s every child becomes a static trigger, freezing it in place. Meanwhile, Update keeps
 * each leg's angle between -90 and 90 degrees.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeadScript : MonoBehaviour
{
    public Rigidbody2D rBody;

    public Rigidbody2D[] Legs;
    private void Update()
    {
        for (int i = 0; i < Legs.Length; i++)
        {
            if(Legs[i].rotation > 90)
            {
                Legs[i].rotation = 90;
            }
            if (Legs[i].rotation < -90)
            {
                Legs[i].rotation = -90;
            }
        }
    }
    public void Damage(float dir)
    {
        rBody.AddForce(new Vector2(dir, 3000));
        StartCoroutine(DeathCorountine());
    }
    
    IEnumerator DeathCorountine()
    {
        yield return new WaitForSeconds(2.5f);
        for (int i = 0; i < transform.childCount; i++)
        {
            // Each child must carry both a Collider2D and a Rigidbody2D.
            transform.GetChild(i).GetComponent<Collider2D>().isTrigger = true;
            transform.GetChild(i).GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
    }
}
