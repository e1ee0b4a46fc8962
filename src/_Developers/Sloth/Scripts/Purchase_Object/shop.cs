/*
 * Shows the shop button while the player stands in a house trigger. While the panel is open, it
 * fills the panel with one product entry for each item of that house not yet owned. The list is
 * built once per opening and destroyed as soon as the panel closes or the player leaves, so each
 * reopening reflects the current PlayerPrefs ownership keys. Recalculate_length_RectTransform then
 * sizes the scroll content to fit the entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class shop : MonoBehaviour {

    [HideInInspector] public int number_product;
    [HideInInspector] public int id_obj_enter;

    public GameObject prefab_shop_product;
    public GameObject panel_shop;
    public GameObject button_use_shop;

    /// <summary>
    /// Sized to all products of the house. Slots for owned items stay null.
    /// </summary>
    GameObject[] inst_obj_prod;

    [HideInInspector] public bool player_enter;
    bool create_shop_product;

    public Text text_name_obj_enter;

    [HideInInspector] public house house_scr;

    void Start()
    {
        create_shop_product = false;
        player_enter = false;
    }

    void Update()
    {
        button_use_shop.SetActive(player_enter);

        if (player_enter && panel_shop.activeInHierarchy)
        {
            // Entries are built only when the entered house has id_object 1, and
            // create_shop_product limits this to once per opening.
            if (id_obj_enter == 1 && !create_shop_product)
            {
                inst_obj_prod = new GameObject[house_scr.product.Length];
                text_name_obj_enter.text = house_scr.name;

                for (int i = 0; i < house_scr.product.Length; i++)
                {
                    if (PlayerPrefs.GetInt(house_scr.name + "_" + i) == 0)
                    {
                        GameObject inst_pref_shop_prod = Instantiate(prefab_shop_product, panel_shop.transform.position, Quaternion.identity) as GameObject;

                        product sc_product = inst_pref_shop_prod.GetComponent<product>();
                        sc_product.house_scr = house_scr;
                        sc_product.id_obj = i;

                        inst_obj_prod[i] = inst_pref_shop_prod;

                        // Entries go under the panel's first child's first child, the same content
                        // object that is resized below.
                        inst_pref_shop_prod.transform.parent = panel_shop.transform.GetChild(0).GetChild(0);

                        sc_product.text_name.text = house_scr.product[i].name_product;
                        sc_product.price_obj = house_scr.product[i].price_proguct;

                        sc_product.sptite_icon.sprite = house_scr.product[i].icon_product;

                        
                    }
                }

                Recalculate_length_RectTransform(panel_shop.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>());
                create_shop_product = true;
            }
        } else {
            // Runs when the panel is closed or player_enter is false, including after
            // camerea_target hides the panel for a delivery.
            if (create_shop_product)
            {
                for (int i = 0; i < inst_obj_prod.Length; i++)
                {
                    Destroy(inst_obj_prod[i]);
                }

                create_shop_product = false;
            }
        }
    }

    /// <summary>
    /// Sets the content height to one cell plus spacing for each active child, minus the trailing
    /// spacing. Example: three active children with cellSize.y 100 and spacing.y 10 give 3 × 110 −
    /// 10 = 320. The container needs a GridLayoutGroup. With no active child, the height comes out
    /// as −spacing.y.
    /// </summary>
    public void Recalculate_length_RectTransform(RectTransform rectTransform)
    {
        float cellHeight = 0;

        GridLayoutGroup grid = rectTransform.GetComponent<GridLayoutGroup>();

        for (int i = 0; i < rectTransform.transform.childCount; i++)
        {
            if (rectTransform.transform.GetChild(i).gameObject.activeSelf)
            {
                cellHeight += grid.cellSize.y + grid.spacing.y;
            }
        }

        cellHeight -= grid.spacing.y;

        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, cellHeight);
    }

    public void button_shop(int id_button)
    {
        if (id_button == 0)
        {
            // Button id 0 toggles the panel; other ids do nothing.
            panel_shop.SetActive(panel_shop.activeInHierarchy ? false : true);
        }
    }
}
