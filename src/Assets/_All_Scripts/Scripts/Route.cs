/*
 * Holds one route's lighting settings and its interactive objects. InitializeSceneSkyBoxAndLight
 * copies the stored sky, light, fog, water and flare values into the scene, and ResetScene calls
 * Reset on each gate, equipment, train, UAV and anti-air gun.
 */
using UnityEngine;

public class Route : MonoBehaviour
{
	public Transform startPoint;
	public Transform endPoint;
	public Path endPath;
	public StartAnimation startAnimation;
	
	public Material skyBox;
	
	public Light directional_light;
	public Vector3 directional_light_Rotation;
	public Color directional_dlightColor;
	public float directional_light_Intensity;
	
	public Color fogColor;
	
	public Material waterMaterial;
	public Color waterRefractionColor;
	
	public LensFlare lightFlare;
	public Vector3 lightFlareRotation;
	public Color lightFlareColor;
	public float lightFlareBrightness;
	
	public GameObject gameOverNeedOpenLight;
	public GameObject gameOverNeedCloseLight;
	
	public GameObject[] warplane_AIs;
	public GAM[] gams;
	public AAG[] aags;
	public UAV[] uavs;
	public Gate[] gates;
	public Equipment[] equipments;
	public Trains[] trains;
	
	public void InitializeSceneSkyBoxAndLight()
	{
		// An unassigned skybox, light, water material or flare is skipped, but the fog colour is
		// applied every time.
		if(skyBox) RenderSettings.skybox = skyBox;
		if(directional_light)
		{
			directional_light.color = directional_dlightColor;
			directional_light.intensity = directional_light_Intensity;
			directional_light.transform.eulerAngles = directional_light_Rotation;
		}
		RenderSettings.fogColor = fogColor;
		
		if(waterMaterial)
			waterMaterial.SetColor("_RefrColor", waterRefractionColor);
		
		if(lightFlare)
		{
			lightFlare.transform.eulerAngles = lightFlareRotation;
			lightFlare.color = lightFlareColor;
			lightFlare.brightness = lightFlareBrightness;
		}
	}
	
	public void ResetScene()
	{
		// Null entries are skipped for gates, UAVs and anti-air guns, and equipment uses Unity's
		// object truth test, which also skips destroyed objects; trains get no check, so every
		// train slot must be filled.
		if(gates.Length > 0)
		{
			foreach(Gate gate in gates)
			{
				if(gate != null)
					gate.Reset();
			}
		}
		if(equipments.Length > 0)
		{
			foreach(Equipment equipment in equipments)
			{
				if(equipment)
					equipment.Reset();
			}
		}
		if(trains.Length > 0)
		{
			foreach(Trains train in trains)
			{
				train.Reset ();
			}
		}
		if(uavs.Length > 0)
		{
			foreach(UAV uav in uavs)
			{
				if(uav != null)
					uav.Reset();
			}
		}
		if(aags.Length > 0)
		{
			foreach(AAG aag in aags)
			{
				if(aag != null)
					aag.Reset();
			}
		}
	}
}
