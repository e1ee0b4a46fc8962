/*
 * Runs a pizzeria interior. At start it moves its food menu into the HUD, fills each meal row,
 * sets up the eating camera path and seats random visitors. Triggers call Take_Message to open the
 * menu, start the delivery job or raise the waiter's hand, and menu buttons call Button_message
 * with a meal index or a negative action code. Picking a meal makes the waiter crouch and hand it
 * over through a coroutine. Buying charges PlayerPrefs money, slows time and starts a camera move,
 * and Update ends the meal once that move stops lerping; isEating, cur_id_meal and speed_time
 * carry the state between these steps.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Random = UnityEngine.Random;

public class Pizzeria : MonoBehaviour
{
    /// <summary>
    /// Divides scr_UI_element.speed_time when a meal is bought and multiplies it back when the meal
    /// ends, so with 4 a speed_time of 1 becomes 0.25 while eating and returns to 1; it must not be
    /// zero.
    /// </summary>
    public float time_multiplier;

    UI_element scr_UI_element;
    PlayerCamera scr_PlayerCamera;
    Transform player;
    /// <summary>
    /// Each index has its own role: 0 is re-enabled in Update once the player is over 2 units away,
    /// 1 is hidden during missions, 2 carries the Warp_Room whose Point2 children give the camera
    /// and vehicle spots, and 3 is hidden when the job starts.
    /// </summary>
    public Transform[] pointers;
    public Animator anim_officiant;
    IK_Manager_AI scr_IK_Manager_AI;
    public Transform camera_eat;
    public Transform pos_player_after_eating;
    public Transform pos_food_after_eating;
    public Transform pizza_point;

    /// <summary>
    /// Menu entries in button order; Button_message indices and the id_complete_aim codes both
    /// follow this array's indices.
    /// </summary>
    public Pizzeria_meal[] pizzeria_meals;
    /// <summary>
    /// Shared detail panel that Button_message refills with whichever meal was chosen last.
    /// </summary>
    public Pizzeria_meal_UI pizzeria_meals_UI_change;

    public Pizzeria_words pizzeria_words;
    public Mission_Cameras camera_manager;

    /// <summary>
    /// True from a purchase until Update sees the eating camera stop lerping.
    /// </summary>
    bool isEating;

    AudioListener pizzeria_AudioListener;
    AudioListener player_AudioListener;

    public Animator[] anim_visitors;
    public Animator anim_worker;

    public Animator anim_button_buy;

    public Localization_module[] localization_modules;

    /// <summary>
    /// Last meal chosen with a non-negative button; the -2 purchase charges and feeds from this
    /// index, so a meal must be picked before buying.
    /// </summary>
    public int cur_id_meal;

    /// <summary>
    /// hungry and energy are percentages divided by 100 before they reach the objectives manager,
    /// and cost is checked against and subtracted from the "player_money" preference.
    /// </summary>
    [Serializable]
    public class Pizzeria_meal
    {
        public string name;
        public int hungry;
        public int energy;
        public int cost;
        public int language_link;
        public Sprite sprite_meal;
        public GameObject meal;
        public Pizzeria_meal_UI UI_sources;
        public string key_localization;
    }

    // Use this for initialization
    void Start()
    {
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        scr_PlayerCamera = Camera.main.GetComponent<PlayerCamera>();
        player = scr_UI_element.player.transform;
        scr_IK_Manager_AI = anim_officiant.GetComponent<IK_Manager_AI>();
        pizzeria_AudioListener = camera_eat.GetComponent<AudioListener>();
        player_AudioListener = Camera.main.GetComponent<AudioListener>();


        // The menu panel is the grandparent of text_food; moving it under the money text's parent
        // puts it in the HUD, and sibling index 0 draws it before, so behind, its new siblings.
        pizzeria_words.text_food.transform.parent.parent.SetParent(scr_UI_element.text_player_money.transform.parent);
        pizzeria_words.text_food.transform.parent.parent.SetSiblingIndex(0);

        pizzeria_words.text_food.transform.parent.parent.position = new Vector3(1f, 1f, 1f);

        pizzeria_words.text_food.transform.parent.parent.localScale = new Vector3(1f, 1f, 1f);

        // Setting anchoredPosition after reparenting pins the panel to its anchors, whatever world
        // position was set above.
        pizzeria_words.text_food.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        foreach (var t in localization_modules) t.Initialization();

        if (scr_UI_element.isMission)
        {
            pointers[1].gameObject.SetActive(false);
        }

        // Fills each meal's own menu row with its sprite, localized name, hunger value and cost;
        // for example, cost 12 displays as "12$".
        for (int meal = 0; meal < pizzeria_meals.Length; meal++)
        {
            pizzeria_meals[meal].UI_sources.image_meal.sprite = pizzeria_meals[meal].sprite_meal;
            pizzeria_meals[meal].UI_sources.text_name.text = LanguageManager.Instance.GetTextValue(pizzeria_meals[meal].key_localization);
            pizzeria_meals[meal].UI_sources.text_energy.text = pizzeria_meals[meal].hungry.ToString();
            pizzeria_meals[meal].UI_sources.text_cost.text = pizzeria_meals[meal].cost + "$";
        }

        // The camera manager is initialised first, then the two path transforms of its first
        // camera are overwritten with children 2 and 3 of the warp room's Point2.
        camera_manager.Initialization(null, this);

        camera_manager.cameras[0].transforms[0] = pointers[2].GetComponent<Warp_Room>().Point2.transform.GetChild(2);
        camera_manager.cameras[0].transforms[1] = pointers[2].GetComponent<Warp_Room>().Point2.transform.GetChild(3);

        Load_visitors();
    }

    // Update is called once per frame
    void Update()
    {
        // Comparison runs each frame before the check, so isCanLerp reflects the current camera
        // move; the -4 finish then clears isEating, so it runs once per meal.
        camera_manager.Comparison();
        if (isEating)
        {
            if (!camera_manager.cameras[0].isCanLerp)
            {
                Button_message(-4);
            }
        }

        // An inactive entry pointer is re-armed only after the player is more than 2 units from
        // it, so it cannot fire again while the player still stands inside.
        if (!pointers[0].gameObject.activeSelf)
        {
            if (Vector3.Distance(player.position, pointers[0].position) > 2f)
            {
                pointers[0].gameObject.SetActive(true);
            }
        }
    }

    void OnDisable()
    {
        // The menu panel was moved out of this object's hierarchy in Start, so it has to be
        // destroyed here explicitly rather than going with this object.
        if (pizzeria_words.text_food && pizzeria_words.text_food.transform.parent.parent.gameObject)
        {
            Destroy(pizzeria_words.text_food.transform.parent.parent.gameObject);
        }
    }

    /// <summary>
    /// Handles three message names; any other string does nothing.
    /// </summary>
    public void Take_Message(string id_name)
    {
        if (id_name == "eating")
        {
            // Opening the menu shows the panel, hides the confirmation box, freezes the player
            // camera, snaps the main camera to camera_eat, hides the controls and empties the
            // waiter's hands.
            pizzeria_words.text_food.transform.parent.parent.gameObject.SetActive(true);
            pizzeria_words.text_are_you_shure.transform.parent.gameObject.SetActive(false);
            scr_PlayerCamera.enabled = false;
            Camera.main.transform.position = camera_eat.position;
            Camera.main.transform.rotation = camera_eat.rotation;
            camera_manager.scr_GameUI.isHide_Controls = true;
            camera_manager.scr_GameUI.panels.playerControl.SetActive(false);
            player.GetComponent<ThirdPersonUserControl>().Restore_fatigue_value(0f);
            scr_UI_element.Camera_render_mask(1);
            anim_officiant.Play("Hands_empty");
        }

        // Starts the delivery job: it enables the first player vehicle at child 1 of the warp
        // room's Point2, sets the mission flag so that later loads hide pointer 1, and
        // instantiates the mission prefab from Resources at the origin.
        if (id_name == "working")
        {
            scr_UI_element.anim_image_warp.Play("Locate_Disable");

            Transform pspawn = pointers[2].GetComponent<Warp_Room>().Point2.transform.GetChild(1);

            scr_UI_element.player_vehicles[0].SetActive(true);

            scr_UI_element.player_vehicles[0].transform.position = pspawn.position;
            scr_UI_element.player_vehicles[0].transform.rotation = pspawn.rotation;

            pointers[2].gameObject.SetActive(false);

            scr_UI_element.isMission = true;

            Instantiate(Resources.Load("Prefabs/Missions/Pizza_mission"), Vector3.zero, Quaternion.identity);

            pointers[3].gameObject.SetActive(false);
        }

        if (id_name == "Hand_up")
        {
            anim_officiant.Play("Hand_up");
        }
    }

    /// <summary>
    /// Zero or positive codes choose a meal; -1 puts the dish back, -2 buys cur_id_meal, -3 closes
    /// the menu and -4 ends a meal; other negative codes do nothing.
    /// </summary>
    public void Button_message(int id_button)
    {
        if (id_button >= 0)
        {
            cur_id_meal = id_button;
            pizzeria_words.text_are_you_shure.transform.parent.gameObject.SetActive(false);

            pizzeria_meals_UI_change.image_meal.sprite = pizzeria_meals[id_button].sprite_meal;
            pizzeria_meals_UI_change.text_name.text = LanguageManager.Instance.GetTextValue(pizzeria_meals[id_button].key_localization);
            pizzeria_meals_UI_change.text_energy.text = pizzeria_meals[id_button].hungry.ToString();
            pizzeria_meals_UI_change.text_cost.text = pizzeria_meals[id_button].cost + "$";

            Switch_food(id_button);
        }

        else if (id_button == -1)
        {
            pizzeria_words.text_are_you_shure.transform.parent.gameObject.SetActive(false);
            Switch_food(-1);
        }

        else if (id_button == -2)
        {
            // The purchase goes ahead only when the stored money covers the cost; for example, 20
            // money and cost 12 leaves 8. Otherwise only the not-enough-money handler runs.
            if (PlayerPrefs.GetInt("player_money") >= pizzeria_meals[cur_id_meal].cost)
            {
                PlayerPrefs.SetInt("player_money", PlayerPrefs.GetInt("player_money") - pizzeria_meals[cur_id_meal].cost);

                pizzeria_words.text_are_you_shure.transform.parent.gameObject.SetActive(false);
                pizzeria_words.text_food.transform.parent.parent.gameObject.SetActive(false);

                // The listeners are swapped only when sound is on, and -4 swaps them back under
                // the same check.
                if (PlayerPrefs.GetInt("option_sound") == 1)
                {
                    pizzeria_AudioListener.enabled = true;
                    player_AudioListener.enabled = false;
                }

                // Starting the lerp on camera 0 is what Update watches to end the meal.
                camera_manager.cameras[0].isCanLerp = true;
                isEating = true;
                scr_UI_element.speed_time /= time_multiplier;

                // Percentages become fractions here, so hungry 40 adds 0.4.
                camera_manager.scr_GameUI.scr_Objectives_manager.Add_hungry(pizzeria_meals[cur_id_meal].hungry / 100f);
                camera_manager.scr_GameUI.scr_Objectives_manager.Add_energy(pizzeria_meals[cur_id_meal].energy / 100f);

                // Meal indices 0 to 6 map to codes "0200" to "0206", so index 3 stores "0203"; any
                // higher index stores no code.
                if (cur_id_meal == 0)
                {
                    PlayerPrefs.SetString("id_complete_aim", "0200");
                }
                if (cur_id_meal == 1)
                {
                    PlayerPrefs.SetString("id_complete_aim", "0201");
                }
                if (cur_id_meal == 2)
                {
                    PlayerPrefs.SetString("id_complete_aim", "0202");
                }
                if (cur_id_meal == 3)
                {
                    PlayerPrefs.SetString("id_complete_aim", "0203");
                }
                if (cur_id_meal == 4)
                {
                    PlayerPrefs.SetString("id_complete_aim", "0204");
                }
                if (cur_id_meal == 5)
                {
                    PlayerPrefs.SetString("id_complete_aim", "0205");
                }
                if (cur_id_meal == 6)
                {
                    PlayerPrefs.SetString("id_complete_aim", "0206");
                }

            }
            else
            {
                scr_UI_element.Not_enough_player_money();
            }
        }

        else if (id_button == -3)
        {
            pizzeria_words.text_are_you_shure.transform.parent.gameObject.SetActive(false);
            pizzeria_words.text_food.transform.parent.parent.gameObject.SetActive(false);

            // The dish is put back only if the waiter still holds it, and that also replays the
            // crouch.
            if (scr_IK_Manager_AI.t_obj)
            {
                Switch_food(-1);
            }

            scr_PlayerCamera.enabled = true;
            camera_manager.scr_GameUI.isHide_Controls = false;

            scr_UI_element.Camera_render_mask(0);
        }

        else if (id_button == -4)
        {
            // Clearing the flag first keeps Update from calling this branch again.
            isEating = false;

            scr_PlayerCamera.enabled = true;
            
            scr_IK_Manager_AI.Drop_obj(true);

            // Meal 0's parent is moved to the table spot and reparented to this object; this
            // places the eaten dish only when every meal shares that parent.
            pizzeria_meals[0].meal.transform.parent.position = pos_food_after_eating.position;
            pizzeria_meals[0].meal.transform.parent.rotation = pos_food_after_eating.rotation;
            pizzeria_meals[0].meal.transform.parent.SetParent(transform);

            for (int c = 0; c < pizzeria_meals.Length; c++)
            {
                pizzeria_meals[c].meal.SetActive(false);
            }

            // Resets camera 0 to its first point so the next meal's move starts over.
            camera_manager.cameras[0].cur_camera = 0;
            camera_manager.cameras[0].is_rec_cam_pos = false;

            if (PlayerPrefs.GetInt("option_sound") == 1)
            {
                pizzeria_AudioListener.enabled = false;
                player_AudioListener.enabled = true;
            }

            player.position = pos_player_after_eating.position;
            player.rotation = pos_player_after_eating.rotation;

            camera_manager.scr_GameUI.isHide_Controls = false;
            // Undoes the division made at purchase.
            scr_UI_element.speed_time *= time_multiplier;

            scr_UI_element.Camera_render_mask(0);
        }
    }

    /// <summary>
    /// Hides the buy button, crouches the waiter and leaves the rest to the coroutine; a negative
    /// id puts the dish back instead of taking one.
    /// </summary>
    public void Switch_food(int id_food)
    {
        if (anim_button_buy.gameObject.activeSelf)
        {
            anim_button_buy.gameObject.SetActive(false);
        }

        anim_officiant.SetBool("Crouch", true);

        StartCoroutine(switch_food_complete(id_food));
    }

    IEnumerator switch_food_complete(int id_food)
    {
        // The half-second wait lets the crouch play before the dish changes.
        yield return new WaitForSeconds(0.5f);

        anim_officiant.SetBool("Crouch", false);

        if (id_food >= 0)
        {
            // The waiter takes the meal's parent and only the chosen child stays visible, so one
            // carried object can show any dish.
            scr_IK_Manager_AI.Take_obj(pizzeria_meals[id_food].meal.transform.parent.gameObject);

            for (int i = 0; i < pizzeria_meals.Length; i++)
            {
                pizzeria_meals[i].meal.SetActive(false);
            }

            pizzeria_meals[id_food].meal.SetActive(true);
        }
        else
        {
            scr_IK_Manager_AI.Drop_obj(false);
        }

        yield return new WaitForSeconds(0.2f);

        if (id_food >= 0)
        {
            // Moves the buy button into the chosen meal's cost row and lines it up with that row's
            // y and z, keeping its own x.
            anim_button_buy.transform.SetParent(pizzeria_meals[id_food].UI_sources.text_cost.transform.parent);

            anim_button_buy.transform.position = new Vector3(anim_button_buy.transform.position.x, pizzeria_meals[id_food].UI_sources.text_cost.transform.position.y, pizzeria_meals[id_food].UI_sources.text_cost.transform.position.z);

            // Switch_food hid the button, so it is normally re-enabled here; the replay branch
            // runs only if the button was shown again within the 0.7 s, as by an overlapping
            // earlier call.
            if (!anim_button_buy.gameObject.activeSelf)
            {
                anim_button_buy.gameObject.SetActive(true);
            }
            else
            {
                anim_button_buy.Play("buy_button_anim");
            }
        }
    }

    /// <summary>
    /// With int bounds, Random.Range excludes the upper bound, so Range(0, 3) != 0 is a 2 in 3
    /// chance and Range(0, 2) == 0 is 1 in 2. Each of the first two seats fills with chance 2/3
    /// from two alternative visitors, the talking pair also with 2/3, and visitor 4 with the worker
    /// with 1/2.
    /// </summary>
    void Load_visitors()
    {
        if (Random.Range(0, 3) != 0)
        {
            if (Random.Range(0, 2) == 0)
            {
                anim_visitors[0].gameObject.SetActive(true);
                anim_visitors[0].SendMessage("Take_message", "OfficeSittingReadingLeanBackIdle");
            }
            else
            {
                anim_visitors[6].gameObject.SetActive(true);
                anim_visitors[6].SendMessage("Take_message", "OfficeSittingReadingLeanBackIdle");
            }
        }
        if (Random.Range(0, 3) != 0)
        {
            if (Random.Range(0, 2) == 0)
            {
                anim_visitors[1].gameObject.SetActive(true);
                anim_visitors[1].SendMessage("Take_message", "BenchSittingIdle2");
                anim_visitors[1].SendMessage("Take_message", "CoffeeIdle");
            }
            else
            {
                anim_visitors[7].gameObject.SetActive(true);
                anim_visitors[7].SendMessage("Take_message", "BenchSittingIdle2");
                anim_visitors[7].SendMessage("Take_message", "CoffeeIdle");
            }
        }
        if (Random.Range(0, 3) != 0)
        {
            anim_visitors[2].gameObject.SetActive(true);
            anim_visitors[3].gameObject.SetActive(true);
            anim_visitors[2].SendMessage("Take_message", "OfficeSittingHandRestFingerTap2");
            anim_visitors[3].SendMessage("Take_message", "BenchSittingIdle");
            anim_visitors[3].SetBool("IsTalking", true);
        }
        if (Random.Range(0, 2) == 0)
        {
            anim_visitors[4].gameObject.SetActive(true);
            anim_worker.gameObject.SetActive(true);
            anim_visitors[4].SetBool("IsTalking", true);
        }
        // The phone visitor needs a nonzero "eat_comp_record" and an hour outside 19 to 21
        // inclusive, then wins a 1 in 2 draw; at hour 20 it never appears.
        if (PlayerPrefs.GetInt("eat_comp_record") != 0 && (UI_element.time_world_h < 19f || UI_element.time_world_h > 21f) && Random.Range(0, 2) != 0)
        {
            if (Random.Range(0, 2) == 0)
            {
                anim_visitors[5].gameObject.SetActive(true);
                anim_visitors[5].SendMessage("Take_message", "PhoneIdle");
            }
            else
            {
                anim_visitors[8].gameObject.SetActive(true);
                anim_visitors[8].SendMessage("Take_message", "PhoneIdle");
            }
        }
    }
}

/// <summary>
/// UI references for one menu row, a type also used for the shared detail panel.
/// </summary>
[Serializable]
public class Pizzeria_meal_UI
{
    public string name;
    public Image image_meal;
    public Text text_name;
    public Text text_energy;
    public Text text_cost;
}

/// <summary>
/// The grandparent of text_food is the menu panel, and the parent of text_are_you_shure is the
/// confirmation box that the steps above hide.
/// </summary>
[Serializable]
public class Pizzeria_words
{
    public Text text_food;
    public Text text_are_you_shure;
    public Text text_yes;
    public Text text_no;
    public Text[] text_meal;
    public Text[] text_energy;
    public Text[] text_cost;
}
