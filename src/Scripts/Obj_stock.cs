/*
 * Tracks how many objects a container holds and shows that count by activating the same number of
 * display transforms in Stock_obj, with an optional count label. Add_Obj depends on the container
 * type. Garbage, mixer and concrete containers hide and re-parent the picked object and pass it on
 * through SendMessage. Other types raise Count while free slots remain, construction boxes count
 * without a slot limit, and generators turn a canister into a Refill message. Remove_Obj lowers
 * Count and hides the last shown slot; for mixed collections it hides the last active object of
 * the first non-empty pickable collection, which is also the type that type_pick_up_collection
 * reports.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Obj_stock : MonoBehaviour 
{
	[System.Serializable]
  public class Obj_collection{
    public string name;
		public int count_obj;
		public Transform[] obj;
		public Type_pick_Obj type = Type_pick_Obj.Canister;
		public bool isPickable = true; 
  }

	public Transform[] 				Stock_obj;
	public int						Count;
	public Text						text_count;
	public Type_pick_Obj 			type = Type_pick_Obj.Canister;
	[Tooltip("if type == Cement_Sand_Stone_Canister_Wood")]
	public Obj_collection[] 		collection;
	public bool						isPickable = true;
	
	[Header("For ConstructionBox")]
	[Tooltip("Изменять только для собираемых объектов из ConstructionBox")]
	public int						maxCount;
	public GameObject 				plant_place;
	public string					name_text_count;


	void Awake()
	{
    	if(Stock_obj.Length > 0)
    	{
      		// When Count is larger than the number of slots, all slots are shown; for example,
      		// Count 7 with 5 slots shows all 5.
      		if(Count <= Stock_obj.Length)
      		{
        		for(int i = 0; i < Count; i++) 
        		{ 
          			if(Stock_obj[i]) Stock_obj[i].gameObject.SetActive(true); 
        		}
      		}
      		else
      		{
        		for(int i = 0; i < Stock_obj.Length; i++) 
        		{ 
          			if(Stock_obj[i]) Stock_obj[i].gameObject.SetActive(true); 
        		}
      		}
    	}
		if(text_count) 
		{
			Text_count();
		}	
	}

	void Start()
	{
		if(type == Type_pick_Obj.Steal) name_text_count = LanguageManager.Instance.GetTextValue("name_text_count");
	}	
  
	public void Add_Obj(GameObject obj)//--onPickUp for player
	{
		Type_pick_Obj obj_type = obj.GetComponent<Pick_up_object>().type;
		if(type == Type_pick_Obj.Garbage | type == Type_pick_Obj.ConcreteMixer || type == Type_pick_Obj.Concrete)
		{
			// This relies on the enum's order. Types declared before Concrete are forwarded as
			// AddObj, while Concrete and later types are only hidden, and Concrete is also
			// reported two parents up.
			if(obj_type < Type_pick_Obj.Concrete)
			{
				obj.SetActive(false);
				obj.transform.SetParent(this.transform);
				this.SendMessage("AddObj", obj);
			}
			else
			{
				if(obj_type == Type_pick_Obj.Concrete)
				{
					this.transform.parent.parent.SendMessage("Add_Concrete");
				}
				obj.SetActive(false);
				obj.transform.SetParent(this.transform);
			}
		}
		else
		{			
			// Count is raised first, so Count - 1 is the new object's slot; for example, Count 2
			// of 5 becomes 3 and Stock_obj[2] is shown.
			if(Count < Stock_obj.Length)
			{
				Count++;
				if(text_count) Text_count();
				if(Stock_obj.Length > 0) { Stock_obj[Count - 1].gameObject.SetActive(true); }
				obj.SetActive(false);
				obj.transform.SetParent(this.transform);
				if((type == Type_pick_Obj.Steal) && (collection.Length > 0))
				{
					for(int i = 0; i < collection.Length; i++) 
					{
						// For Steal containers, the picked object replaces the collection entry at
						// the same slot index.
						if(collection[i].type == Type_pick_Obj.Steal) collection[i].obj[Count - 1] = obj.transform;
					}
				}
			}
			// The ConstructionBox and Generator checks run after the slot branch rather than in
			// place of it.
			if(type == Type_pick_Obj.ConstructionBox)
			{
				Count++;
				if(text_count) Text_count();
				obj.SetActive(false);
				obj.transform.SetParent(this.transform);
			}
			if(type == Type_pick_Obj.Generator)
			{
				if(obj_type == Type_pick_Obj.Canister)
				{
					obj.SetActive(false);
					this.SendMessage("Refill");
					obj.transform.SetParent(this.transform);
				}
			}
		}
	}

	public Type_pick_Obj type_pick_up_collection()
	{
		// Returns this default when Count is 0 or no collection has a pickable object left;
		// otherwise the first match in array order wins.
		Type_pick_Obj stand = Type_pick_Obj.Cement_Sand_Stone_Canister_Wood;
		if(Count > 0)
		{
			for(int i = 0; i < collection.Length; i++)
			{
				if((collection[i].count_obj > 0) && (collection[i].isPickable))
				{
					stand = collection[i].type;
					break;
				}
			}
		}
		return stand;
	}

    public void Remove_Obj()//--onDrop for player
    {
		// stand becomes 1 once an object is hidden, which ends the outer loop, so one drop removes
		// exactly one object.
		int stand = 0;
		if(type == Type_pick_Obj.Cement_Sand_Stone_Canister_Wood)
		{
			if(Count > 0)
			{
				Count--;
				for(int i = 0; i < collection.Length; i++)
				{
					if(stand == 1) break;
					if((collection[i].count_obj > 0) && (collection[i].isPickable))
					{
						// The search runs from the last object backwards, so objects are removed
						// in the reverse of their array order.
						for(int j = collection[i].obj.Length - 1; j >= 0; j--)
						{
							if(collection[i].obj[j].gameObject.activeSelf == true)
							{
								collection[i].obj[j].gameObject.SetActive(false);
								collection[i].count_obj--;
								stand = 1;
								break;
							}
						}
					}
				}
			}
		}
		else
		{
		    // Dropping never empties a Water container.
		    if(Count > 0 && type != Type_pick_Obj.Water)
		    {
				Count--;
				if(text_count) Text_count();
				if(Count <= Stock_obj.Length)
				{
					// WorkForm and Garbage report the removal to the grandparent, passing the
					// parent object, instead of hiding a slot.
					if(type == Type_pick_Obj.WorkForm || type == Type_pick_Obj.Garbage) this.transform.parent.parent.SendMessage("Remove", this.transform.parent.gameObject);
					else
					{
						// After the decrement, Count is the index of the last shown slot; for
						// example, 3 becomes 2 and Stock_obj[2] is hidden.
						if(Count < Stock_obj.Length) { Stock_obj[Count].gameObject.SetActive(false); }
					}
				}
			}
		}
    }

	public void Clean_obj()
	{
		for(int i = 0; i < Stock_obj.Length; i++)
		{
		    if(Stock_obj.Length > 0) { Stock_obj[i].gameObject.SetActive(false); }
		}
	}

	public void Enable_obj(int _count)
	{
		Count = _count;
		for(int i = 0; i < Count; i++)
		{
		    if(Stock_obj.Length > 0) { Stock_obj[i].gameObject.SetActive(true); }
		}
		Text_count();
	}

	public void Plant_place_active(bool isActive_place)
	{
		plant_place.SetActive(isActive_place);
	}

	/// <summary>
	/// Editor context-menu toggle: the active state of the first object decides whether all objects
	/// are shown or hidden, and the counts move by one per object.
	/// </summary>
	[ContextMenu("Enable_Disable_obj")]
	public void Enable_Disable_obj()
	{
		if(type == Type_pick_Obj.Cement_Sand_Stone_Canister_Wood)
		{
			if(!collection[0].obj[0].gameObject.activeSelf)
			{
				for(int i = 0; i < collection.Length; i++)
				{
					for(int j = 0; j < collection[i].obj.Length; j++)
					{
						collection[i].obj[j].gameObject.SetActive(true);
						collection[i].obj[j].tag = "Untagged";
						collection[i].count_obj++;
						Count++;
					}
				}
			}
			else
			{
				for(int i = 0; i < collection.Length; i++)
				{
					for(int j = 0; j < collection[i].obj.Length; j++)
					{
						collection[i].obj[j].gameObject.SetActive(false);
						collection[i].obj[j].tag = "Untagged";
						collection[i].count_obj--;
						Count--;
					}
				}
			}
		}
		else
		{
			if(!Stock_obj[0].gameObject.activeSelf)
			{
				for(int i = 0; i < Stock_obj.Length; i++)
				{
		        	Stock_obj[i].gameObject.SetActive(true);
					Stock_obj[i].tag = "Untagged";
				}
			}
			else
			{
				for(int i = 0; i < Stock_obj.Length; i++)
				{
					Stock_obj[i].gameObject.SetActive(false);
					Stock_obj[i].tag = "Untagged";
				}
			}
		}
	}
	
	public void Text_count()
	{
		// The label turns red when the container is empty.
		if(Count > 0) text_count.color = Color.white;
		else text_count.color = Color.red;
		// A maxCount above 0 replaces the slot count as the denominator, for example "3/10"
		// instead of "3/5".
		if(maxCount > 0) text_count.text = name_text_count + Count + "/" + maxCount;
		else text_count.text = name_text_count + Count + "/" + Stock_obj.Length;
	}
}
