/*
 * Landing on an object tagged Floor freezes the crate, makes it a trigger and hides its first
 * child; when a Player leaves its trigger, the crate turns invisible and reveals Armor, Kit and
 * maybe one weapon.
 */
using UnityEngine;

public class Fall : MonoBehaviour
{
  public GameObject M249;
  public GameObject AWM;
  public GameObject Armor;
  public GameObject Kit;
  public int xiangzi;
  void OnTriggerEnter2D(Collider2D collider)
  {
    if (collider.tag == "Floor")
    {
      GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
      GetComponent<Collider2D>().isTrigger = true;
      transform.GetChild(0).gameObject.SetActive(false);
      
    }

  }

  void OnTriggerExit2D(Collider2D collision)
  {
    if (collision.tag == "Player")
    {
      // Integer range excludes 11, so rolls are 1 to 10: 1–4 reveal M249, 6–10 reveal AWM, and 5
      // reveals neither.
      xiangzi = Random.Range(1,11);
      Armor.SetActive(true);
      Kit.SetActive(true);
      GetComponent<BoxCollider2D>().enabled = false;
      // Alpha 0 hides the sprite while the object stays active.
      GetComponent<SpriteRenderer>().color = new Color(255,255,255,0);
      if(xiangzi<5)
      {
        M249.SetActive(true);
      }
      
      if(xiangzi>5)
      {
        AWM.SetActive(true);
      }
      
    }
  }


}
