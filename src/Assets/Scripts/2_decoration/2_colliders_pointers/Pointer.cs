/*
 * Relays trigger entries as messages. For each reaction tag matching the entering collider,
 * Compare_ sends name_taker to object_taker with a string, int, float or the other object,
 * optionally retags objects, deactivates this pointer and sends a second int message. Unless
 * isEnter_Car is set, colliders whose parent is tagged TrafficCar are ignored.
 */
using UnityEngine;

public class Pointer : MonoBehaviour
{
    public string[] reaction_tags;
    public GameObject object_taker;
    public string name_taker;
    [Header("                ---Messages---")]
    public types_message mode = types_message.m_void;
    public string text_message;
    public int int_message;
    public float float_message;
    [Space(15)]
    public bool isEnter_Car = false;
    [Header("Если надо будет ")]
    public string final_tag;
    public GameObject[] obj_tag_renames;

    [Header("Только для GTA3")]
    public bool isTake_root;
    public bool isSend_root_obj;
    public bool isDontDeactive;

    [Header("Дополнительное сообщение")]
    public string name_additional_taker;
    public int int_additional_message;

    /// <summary>
    /// The loop does not stop on a match, so a tag listed twice sends its messages twice, and the
    /// remaining iterations still run after the pointer deactivates itself.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        for (int i = 0; i < reaction_tags.Length; i++)
        {
            if (!isEnter_Car)
            {
                if (!other.transform.parent)
                {
                    Compare_(i, other);
                }
                else if (other.transform.parent.tag != "TrafficCar")
                {
                    Compare_(i, other);
                }
            }
            else
            {
                Compare_(i, other);
            }
        }
    }

    public void Compare_(int i, Collider other)
    {
        if (other.gameObject.tag == reaction_tags[i])
        {
            if (name_taker != string.Empty)
            {
                // With isTake_root, an unset taker falls back to this pointer's root object and
                // stays cached for later matches.
                if (!object_taker && isTake_root)
                {
                    object_taker = transform.root.gameObject;
                }

                // m_void still passes text_message as the argument.
                if (mode == types_message.m_void)
                {
                    object_taker.SendMessage(name_taker, text_message);
                }
                if (mode == types_message.m_int)
                {
                    object_taker.SendMessage(name_taker, int_message);
                }
                if (mode == types_message.m_float)
                {
                    object_taker.SendMessage(name_taker, float_message);
                }
                if (mode == types_message.m_object)
                {
                    // isSend_root_obj sends the entering object's root instead of the collider's
                    // own object.
                    if (isSend_root_obj)
                    {
                        object_taker.SendMessage(name_taker, other.transform.root.gameObject);
                    }
                    else
                    {
                        object_taker.SendMessage(name_taker, other.gameObject);
                    }
                }
            }

            // A non-empty obj_tag_renames list is retagged in place of the entering object; an
            // empty final_tag skips retagging entirely.
            if (obj_tag_renames.Length > 0)
            {
                for (int i2 = 0; i2 < obj_tag_renames.Length; i2++)
                {
                    if (final_tag != string.Empty)
                    {
                        obj_tag_renames[i2].tag = final_tag;
                    }
                }
            }
            else
            {
                if (final_tag != string.Empty)
                {
                    other.tag = final_tag;
                }
            }

            // Deactivation happens before the additional message, which is still sent to the same
            // object_taker.
            if (!isDontDeactive)
            {
                gameObject.SetActive(false);
            }

            if (name_additional_taker != string.Empty)
            {
                object_taker.SendMessage(name_additional_taker, int_additional_message);
            }
        }
    }
}
