/*
 * Stores the chosen dress per category under "id_body" plus the category number, so category 2 and
 * dress 5 set "id_body2" to 5, then has the player's Player_body reload clothes.
 */
using System;
using UnityEngine;

public class Dress_manager : MonoBehaviour
{
    [Serializable]
    public class Dress_item_s
    {
        public RectTransform[] items;
    }

    public Dress_item_s[] item_categories;

    public Player_body scr_Player_body;

    // Use this for initialization
    void Start ()
    {
        scr_Player_body = Camera.main.GetComponent<UI_element>().player.GetComponent<Player_body>(); 
    }

    public void Change_dress(int id_categories, int _id_dress)
    {
        PlayerPrefs.SetInt("id_body" + id_categories, _id_dress);
        scr_Player_body.Load_Clothes();
    }
}
