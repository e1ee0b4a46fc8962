// Stand-ins for third-party assets that no registry serves, called members only:
// Realistic Car Controller (RCCCarControllerV2, RCCDashboardInputs with its Fuel data, RCCSkidmarks),
// the traffic system (TSTrafficSpawner), the AdMob plugin (AdmobAd: shows no ad), LongClass,
// Standard Assets' ThirdPersonUserControl, VehicleCamera and LookAtTargetController.
// Plain stand-ins that let the game's scripts run; they do not drive, render or show ads.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public bool canControl = true;
	public bool isAI_control, isAI_forward;
	public WheelCollider[] allWheelColliders = new WheelCollider[0];
	public bool engineRunning = true;
	public void KillOrStartEngine() { engineRunning = !engineRunning; }
}

/// <summary>A vehicle's fuel: the PlayerPrefs key of its tank level (0..1) and its litres.</summary>
[System.Serializable]
public class Fuel
{
	public string fuel_pp_key = "";
	public float fuel_max_value;
}

public class RCCDashboardInputs : MonoBehaviour
{
	public Fuel fuel_data = new Fuel();
	public static float fuel_current;
	/// <summary>Takes a car's fuel data (null keeps the current) and reloads the tank level.</summary>
	public void Set_fuel_data(Fuel data)
	{
		if (data != null) fuel_data = data;
		fuel_current = PlayerPrefs.GetFloat(fuel_data.fuel_pp_key);
	}
}

public class RCCSkidmarks : MonoBehaviour { }

public class TSTrafficSpawner : MonoBehaviour
{
	public int Amount;
}

public class AdmobAd
{
	static readonly AdmobAd instance = new AdmobAd();
	public static AdmobAd Instance() => instance;
	public void LoadInterstitialAd(bool isHidden) { }
	public void ShowInterstitialAd() { }
}

public class LongClass
{
	public static void CreateInstance() { }
}

public class ThirdPersonUserControl : MonoBehaviour
{
	public bool isCanInput = true;
	public float fatigue_value;
	public void Restore_fatigue_value(float value) { fatigue_value = value; }
}

public class VehicleCamera : MonoBehaviour
{
	public Transform target;
}

public class LookAtTargetController : MonoBehaviour { }
