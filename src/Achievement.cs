/*
 * Holds one achievement's definition and progress. The constructor restores its submitted and done
 * flags and, when persistence is on, its progress from PlayerPrefs keys built from the id.
 */
using UnityEngine;

[System.Serializable]
public class Achievement {
	public string name;
	public int id;
	public int totalToDone;
	public int progress;
	public int initProgres;
	public bool isPersistData;
	
	public bool isDone; // if ready
	public int OFId;
	
	public string GCId;
	public bool submited;
	
	public Achievement(string pName, int pId, int pTotalToDone, bool pIsPersData, int pOFid, string GCId){
		
		name = pName;
		id = pId;
		progress = 0;
		totalToDone = pTotalToDone;
		isPersistData = pIsPersData;
		
		OFId = pOFid;
		this.GCId = GCId;

		submited = false;
		if(PlayerPrefs.GetInt("Achievement_" + id + "_submited",0) == 1) {
			submited = true;
		}
		

		// Without persistence, progress stays at the 0 set above.
		if(isPersistData){
			progress = PlayerPrefs.GetInt("Achievement_" + id + "_pr",0);
		}

		if(PlayerPrefs.GetInt("Achievement_" + id + "_done",0)==1){
		  isDone = true;	
		}

	}
	
}
