/*
 * Shows its popup with the running debt total when OpenDebt is broadcast and hides it on
 * CloseDebt.
 */
using UnityEngine;

public class DebtController : MonoBehaviour
{
	public GameObject debtLabel;
	
	void Start ()
	{
		Messenger.AddListener<float>("OpenDebt", OnOpenDebt);
		Messenger.AddListener("CloseDebt", OnCloseDebt);
	}
	
	void OnOpenDebt (float debtAmt)
	{
		gameObject.SetActiveRecursively(true);
		// The amount uses the float's default formatting after a dollar sign, with no rounding to
		// cents.
		debtLabel.GetComponent<tk2dTextMesh>().text = "$"+debtAmt;
		debtLabel.GetComponent<tk2dTextMesh>().Commit();
	}
	
	void OnCloseDebt ()
	{
		gameObject.SetActiveRecursively(false);
	}
}
