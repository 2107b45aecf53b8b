using UnityEngine;
using System.Xml.Serialization;
using ZDatabase;

public class SaveData2 : MonoBehaviour
{
	public ORMAccessOld oRMAccess;
	public static SaveData2 instance;

	private static bool initFlag = true;
	// Use this for initialization
	void Awake()
	{
		AwakeInstance();
	}

	// Use this for initialization
	void Start()
	{

	}
    
	// Update is called once per frame
	void Update()
	{
	}

	private void OnApplicationPause(bool pause)
	{
		
	}

	void AwakeInstance()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(this);
		}
	}

	private void OnApplicationQuit()
	{
	}
}
