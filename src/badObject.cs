using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// On touching the floor it adds one point and destroys itself two seconds later. On hitting the
/// player it takes 25 health.
/// </summary>
public class badObject : MonoBehaviour
{
    private Scene scene;
    // Set on the first floor contact, which alone scores.
    private bool landed;
    // Start is called before the first frame update
    void Start()
    {
        //获得当前场景
        scene = SceneManager.GetActiveScene();
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnCollisionEnter2D(Collision2D Coll)
    {
        if (Coll.gameObject.tag == "Player")
        {
            PlayerScript.Health -= 25;
        }
        if (Coll.gameObject.tag == "floor" && !landed)
        {
            landed = true;
            scoreManager.Score++;
            // Destroy is delayed 2 seconds; landed keeps further floor contacts in that window
            // from adding more points.
            StartCoroutine(wait());
        }
      
    }
    IEnumerator wait() 
    {
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }
}
