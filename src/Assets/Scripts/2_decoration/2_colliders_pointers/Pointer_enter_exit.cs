/*
 * Relays both trigger entry and exit as messages for each matching reaction tag, passing 1 to
 * Compare_ on entry and 0 on exit. Unlike Pointer, it never deactivates itself or retags, and it
 * has no car filter.
 */
using UnityEngine;

public class Pointer_enter_exit : MonoBehaviour
{
    public string[] reaction_tags;
    public GameObject object_taker;
    public string name_taker;
    [Header("                ---Messages---")]
    public types_message mode = types_message.m_void;
    public string text_message;
    public int int_message;
    public float float_message;

    void OnTriggerEnter(Collider other)
    {
        for (int i = 0; i < reaction_tags.Length; i++)
        {
            Compare_(i, other, 1);
        }
    }
    void OnTriggerExit(Collider other)
    {
        for (int i = 0; i < reaction_tags.Length; i++)
        {
            Compare_(i, other, 0);
        }
    }

    public void Compare_(int i, Collider other, int id_trigger)
    {
        if (other.gameObject.tag == reaction_tags[i])
        {
            if (name_taker != string.Empty)
            {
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
                    // The float is negated on exit, so a receiver that sums it returns to its
                    // start: 0.5 on entry and -0.5 on exit total 0.
                    if (id_trigger == 0)
                    {
                        object_taker.SendMessage(name_taker, -float_message);
                    }
                    else
                    {
                        object_taker.SendMessage(name_taker, float_message);
                    }
                }
                if (mode == types_message.m_object)
                {
                    // On exit this pointer's own object is sent rather than the leaving collider's
                    // object.
                    if (id_trigger == 0)
                    {
                        object_taker.SendMessage(name_taker, gameObject);
                    }
                    else
                    {
                        object_taker.SendMessage(name_taker, other.gameObject);
                    }
                }
            }
        }
    }
}
