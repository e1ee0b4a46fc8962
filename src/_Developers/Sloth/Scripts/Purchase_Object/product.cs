/*
 * One entry in the shop list for an unbought house item. shop fills in id_obj, price_obj and the
 * texts, and the buy button spends money and starts the house's delivery.
 */
using UnityEngine;
using UnityEngine.UI;

public class product : MonoBehaviour {

    public Text text_name;
    public Text text_price;

    public Image sptite_icon;

    [HideInInspector] public int id_obj;
    [HideInInspector] public int price_obj;

    public Button button_buy;

    [HideInInspector] public house house_scr;

    void Start()
    {
        // price_obj is assigned by shop right after Instantiate, before this Start runs.
        text_price.text = "$ " + price_obj;
    }

    void Update()
    {
        
    }

    public void buy()
    {
        int player_money = PlayerPrefs.GetInt("player_money");
        // Example: 500 money and a price of 300 leaves 200 saved. With less money than the price,
        // nothing happens.
        if (player_money >= price_obj)
        {
            player_money -= price_obj;
            PlayerPrefs.SetInt("player_money", player_money);

            house_scr.name_product_buy = text_name.text;

            PlayerPrefs.SetInt(house_scr.name + "_" + id_obj, 1);

            house_scr.StartCoroutine("camerea_target");

            // Moves the delivery target onto the bought object, so house.Update completes when the
            // hangar reaches it.
            house_scr.Enter_Circle.transform.position = house_scr.product[id_obj].house_product.transform.position;
        }
    }
}
