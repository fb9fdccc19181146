/*
 * Holds one event row as five get/set properties, each storing and returning its private field
 * unchanged with no checks, so unset ints read as 0 and Name reads as null.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class EventMaster : MasterBase
{

	public EventMaster ()
	{
		
	}

	 
    private int area_id;
	public int Area_id {
		get {
			return area_id;
		}
		set {
			area_id = value;
		}
	}

     
    private string name;
	public string Name {
		get {
			return name;
		}
		set {
			name = value;
		}
	}

     
    private int field_num;
	/// <summary>
	/// Spelled field_Num with a lowercase first letter, unlike its neighbours; code that refers to
	/// it must use this exact name.
	/// </summary>
	public int field_Num {
		get {
			return field_num;
		}
		set {
			field_num = value;
		}
	}

     
    private int event_type;
	public int Event_Type {
		get {
			return event_type;
		}
		set {
			event_type = value;
		}
	}

     
    private int point_id;
	public int Point_Id {
		get {
			return point_id;
		}
		set {
			point_id = value;
		}
	}
}
