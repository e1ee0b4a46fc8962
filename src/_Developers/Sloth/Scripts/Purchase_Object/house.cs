/*
 * Lets the player buy furnishings for a house through the shop, and plays a delivery scene for
 * each purchase. Each item's owned state is kept in PlayerPrefs under the GameObject name, then
 * "_", then the item's index. Start and the step after a delivery both show or hide the item's
 * object from that key. Entering the trigger hands this house to the shop script. product.buy
 * starts camerea_target, and Update finishes the purchase once the hangar comes within one unit of
 * Enter_Circle, which buy has moved onto the bought object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class product_info
{
    [Header("Название продаваемого объекта")]
    public string name_product;
    [Header("Объекты в доме")]
    public GameObject house_product;
    [Header("Иконка покупаемого объекта")]
    public Sprite icon_product;
    [Header("Цена продаваемого объекта")]
    public int price_proguct;
}


public class house : MonoBehaviour {

    public int id_object;

    public Transform hangar;
    public Transform Enter_Circle;
    public Transform car_delivery;
    public Transform point_spawn_box;

    [HideInInspector] public Transform player;

    public product_info[] product;

    shop shop_scr;

    [HideInInspector] public bool player_buy;
    [HideInInspector] public string name_product_buy;

    Camera Camera_main;

    Vector3 pos_hangar;

    void Start()
    {
        shop_scr = Camera.main.GetComponent<shop>();
        Camera_main = Camera.main;
        // Stored so Update can put the hangar back here after each delivery.
        pos_hangar = hangar.position;

        for (int i = 0; i < product.Length; i++) {
            // Example: a house object named "Villa" checks "Villa_0", "Villa_1" and so on. A
            // missing key reads as 0, so that item stays hidden.
            if (PlayerPrefs.GetInt(name + "_" + i) == 1)
            {
                product[i].house_product.SetActive(true);

            } else {
                product[i].house_product.SetActive(false);

            }
        }
    }

    void Update()
    {
        // During a delivery the hangar is activated 3.5 s after camerea_target starts. Once it is
        // within one unit of Enter_Circle, the purchase completes and the hangar is hidden again.
        if (hangar.gameObject.activeInHierarchy ) {
            float f_dist_player_target = Vector3.Distance(hangar.transform.position, Enter_Circle.transform.position);

            if (Mathf.Abs(f_dist_player_target) < 1) {
                player_buy = true;
                hangar.gameObject.SetActive(false);
            }
        }

	    if (player_buy)
	    {

	        // Re-reading PlayerPrefs here reveals the item that product.buy has just marked as
	        // owned.
	        for (int i = 0; i < product.Length; i++)
	        {
	            if (PlayerPrefs.GetInt(name + "_" + i) == 1)
	            {
	                product[i].house_product.SetActive(true);

	            }
	            else
	            {
	                product[i].house_product.SetActive(false);

	            }
	        }

	        // player is the transform stored by OnTriggerEnter, so the player must have entered
	        // the trigger before this runs.
	        player.SendMessage("Button_Down");
            Enter_Circle.gameObject.SetActive(false);
            player_buy = false;
            hangar.position = pos_hangar;
	    }
    }

    /// <summary>
    /// Started by name from product.buy. At 0 s the delivery car shows, the shop panel closes and
    /// the camera is fixed at point_spawn_box. At 3.5 s active_hangar shows the hangar. At 7 s
    /// camera control returns and the car hides.
    /// </summary>
    IEnumerator camerea_target()
    {
        car_delivery.gameObject.SetActive(true);
        
        // Closing the panel also makes shop.Update destroy the current list entries, so the next
        // opening rebuilds the list without the bought item.
        shop_scr.panel_shop.SetActive(false);


        Camera_main.GetComponent<PlayerCamera>().enabled = false;

        Camera_main.transform.position = point_spawn_box.transform.position;
        Camera_main.transform.rotation = point_spawn_box.transform.rotation;

        StartCoroutine(active_hangar());
        Enter_Circle.gameObject.SetActive(true);

        
        yield return new WaitForSeconds(7f);

        Camera_main.GetComponent<PlayerCamera>().enabled = true;
        car_delivery.gameObject.SetActive(false);
    }

    IEnumerator active_hangar()
    {
        yield return new WaitForSeconds(3.5f);
        hangar.gameObject.SetActive(true);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {

			player = col.transform;

            // Hands this house to the shop, which builds its product list from house_scr while
            // player_enter is true.
            shop_scr.house_scr = this;
            shop_scr.player_enter = true;
            shop_scr.id_obj_enter = id_object;
            shop_scr.number_product = product.Length;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Player")
        {
            // id_obj_enter keeps this house's id. Clearing player_enter and house_scr is what
            // tears down the shop list.
            shop_scr.house_scr = null;
            shop_scr.player_enter = false;
            shop_scr.id_obj_enter = id_object;
            shop_scr.number_product = 0;
        }
    }
}
