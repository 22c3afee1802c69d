/*
 * On enable, shows FadeIn for two seconds, swaps the listed objects' active states while the
 * screen is covered, shows FadeOut for two more seconds, then disables itself so a later enable
 * replays the sequence.
 */
using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour {
    public GameObject FadeIn;
    public GameObject FadeOut;
    public GameObject[] ObjectsToActivate;
    public GameObject[] ObjectsToDeactivate;

    void OnEnable()
	{

        // Both are reset first so a re-enable always starts from a hidden state.
        FadeIn.SetActive(false);
        FadeOut.SetActive(false);
        StartCoroutine("Activate");
	}

	void Update () {
	}
	public IEnumerator Activate()
	{
        
        FadeIn.SetActive(true);
        yield return new WaitForSeconds(2f);
        FadeIn.SetActive(false);

        for (int i=0; i<ObjectsToActivate.Length; i++)
        {
            ObjectsToActivate[i].SetActive(true);
        }
        for (int j = 0; j < ObjectsToDeactivate.Length; j++)
        {
            ObjectsToDeactivate[j].SetActive(false);
        }

        FadeOut.SetActive(true);
        yield return new WaitForSeconds(2);
        gameObject.SetActive(false);
    }
}
