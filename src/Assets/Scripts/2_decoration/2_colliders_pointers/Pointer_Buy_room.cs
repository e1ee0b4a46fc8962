/*
 * Handles a building the player can buy and sell. Its owned state, 0 or 1, lives in PlayerPrefs
 * under pprefs_key and indexes sprites and costs, where costs[0] is the price and costs[1] the
 * refund. Entering with the reaction tag buys the building if money allows, or opens the sale
 * panel if it is already owned. Button_action(1) sells it, and EnDis_objects switches the linked
 * objects to match ownership.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pointer_Buy_room : MonoBehaviour
{
    public int[] costs;
    public string reaction_tag;
    public string pprefs_key;

    public MeshRenderer m_render;

    public Sprite[] sprites;
    public Image image_buy;
    public Text text_buy;
    int state;

	public Transform panel_sale;
    public Sprite sprite_this_build;
    public Image image_icon_sale;

    public Localization_module[] localization_module;

    public GameObject[] Enable_objects;
    public Radar_target scr_Radar_target;

    // Use this for initialization
    void Start ()
	{
		// The stored state is used as an array index, so it must be 0 or 1 to match sprites and
		// costs.
		state = PlayerPrefs.GetInt(pprefs_key);

        image_buy.sprite = sprites[state];

        text_buy.text = "$" + costs[state];

        image_icon_sale.sprite = sprite_this_build;

        for (int i = 0; i < localization_module.Length; i++)
        {
            localization_module[i].Initialization();
        }

        // The second localization label shows the name with the refund; with costs {500, 250} it
        // reads the name followed by " ($250)".
        localization_module[1].text_target[0].text = localization_module[1].name + " ($" + costs[1] + ")";

        if (state == 0)
        {
            EnDis_objects(false);
        }
        else
        {
            EnDis_objects(true);
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == reaction_tag)
        {
            if (state == 0)
            {
                int money = PlayerPrefs.GetInt("player_money");

                // With costs {500, 250} and 700 money, buying leaves 200, and the label then shows
                // "$250", the sale refund.
                if (money >= costs[0])
                {
                    PlayerPrefs.SetInt("player_money", money - costs[0]);

                    // The marker mesh is hidden after purchase and shown again by OnTriggerExit.
                    m_render.gameObject.SetActive(false);

                    state = 1;

                    PlayerPrefs.SetInt(pprefs_key, state);

                    image_buy.sprite = sprites[state];

                    text_buy.text = "$" + costs[state];

                    UI_element scr_UI_element = Camera.main.GetComponent<UI_element>();

                    scr_UI_element.driving_licence_sources.name_buy_building = localization_module[1].name;

                    scr_UI_element.driving_licence_sources.sprite_buy_building = sprite_this_build;

                    scr_UI_element.Congratulation(5, 0, 0);

                    EnDis_objects(true);

                }
                else
                {
                    Camera.main.SendMessage("Not_enough_player_money");
                }
            }
            else
            {
				// While open, the sale panel lives under the HUD, stretched to its parent with
				// zero size delta, and Button_action returns it under this object.
				panel_sale.SetParent(Camera.main.GetComponent<UI_element>().text_player_money.transform.parent);

                panel_sale.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

                panel_sale.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

                panel_sale.rotation = Quaternion.identity;

                panel_sale.localScale = new Vector3(1.015f, 1.015f, 1f);

                panel_sale.gameObject.SetActive(true);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!m_render.gameObject.activeSelf)
        {
            m_render.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only id 1 sells, adding costs[1] to the money and resetting the state to 0; any id closes
    /// the panel.
    /// </summary>
    public void Button_action(int id_button)
    {
        if (id_button == 1)
        {
            int money = PlayerPrefs.GetInt("player_money");

            PlayerPrefs.SetInt("player_money", money + costs[1]);

            state = 0;

            PlayerPrefs.SetInt(pprefs_key, state);

            image_buy.sprite = sprites[state];

            text_buy.text = "$" + costs[state];

            EnDis_objects(false);
        }

		panel_sale.gameObject.SetActive(false);
		panel_sale.SetParent (transform);
    }

    void EnDis_objects(bool isEnable)
    {
        if (!isEnable)
        {
            // Going unowned with a radar target set calls Hide(false), marks the target in-border
            // with map_status 1 and saves that status under "map_status_10".
            if (scr_Radar_target)
            {
                scr_Radar_target.Hide(false);

                scr_Radar_target.radar_source.isInBorder = true;

                scr_Radar_target.map_status = 1;

                PlayerPrefs.SetInt("map_status_" + 10, 1);
            }
        }

        for (int i = 0; i < Enable_objects.Length; i++)
        {
            Enable_objects[i].SetActive(isEnable);
        }
    }
}
