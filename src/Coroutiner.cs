/*
 * Runs a coroutine without needing a scene object: it creates a host GameObject that survives
 * scene loads, runs the work on it, and destroys the host when the work ends.
 */
using System.Collections;
using UnityEngine;

public class Coroutiner {
  public static Coroutine StartCoroutine(IEnumerator iterationResult) {
    var host = new GameObject("Coroutiner"); 
    var instance = host.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
    return instance.ProcessWork(iterationResult);
  }
}

public class CoroutinerInstance : MonoBehaviour 
{
  void Awake() 
  {
      DontDestroyOnLoad(this);
  }

  public Coroutine ProcessWork(IEnumerator iterationResult) 
  {
    return StartCoroutine(DestroyWhenComplete(iterationResult));
  }

	public IEnumerator DestroyWhenComplete(IEnumerator iterationResult) 
	{
		// Waiting on the nested coroutine keeps the host alive until the wrapped work ends.
		yield return StartCoroutine(iterationResult); 
		Destroy(gameObject);
	}
}
