/*
 * Runs URL requests as coroutines: each Post waits for a slot, tries up to three times with a
 * three-second pause after each error, and gives parser the result, or null after the last
 * failure.
 */
using System;
using System.Collections;
using UnityEngine;

using Random = UnityEngine.Random;

public sealed class WebService : Service<WebService> {
	public const int WebFetchTries = 3;
	public const int WebFetchTime = 3;
	public const int WebConcurrentRequests = 3;

	public bool IsVerbosing;

	private static int requestCount = 0;
	
	public void Post(string url, Action<WWW, WWWForm> parser = null, WWWForm form = null) {
		StartCoroutine_Auto(pullASync(url, parser, form));
	}

	private IEnumerator pullASync(string url, Action<WWW, WWWForm> parser, WWWForm form = null) {
		// requestCount is static and the test is greater-than, so four requests can run at once.
		while (requestCount > WebConcurrentRequests) {
			yield return null;
		}
		requestCount++;
		yield return new WaitForEndOfFrame();

		int count = 0;
		while (count < WebFetchTries) {
			if (IsVerbosing) {
				Debug.Log("Requesting URL: " + url);
			}
			DateTime t1 = DateTime.Now;
			WWW www = UnityHelper.OpenURL(url, form);
			yield return www;
			if (www == null) {
				break;
			}
			if (IsVerbosing) {
				Debug.Log("WWW Returned in " + DateTime.Now.Subtract(t1).TotalMilliseconds);
			}
			if (www.error != null) {
				if (IsVerbosing) {
					Debug.Log("WWW Returned error: " + www.error);
				}
				www.Dispose();
				yield return new WaitForSeconds(WebFetchTime);
			} else {
				t1 = DateTime.Now;
				if (parser != null) {
					parser(www, form);
				}
				if (IsVerbosing) {
					Debug.Log("Parsed in " + DateTime.Now.Subtract(t1).TotalMilliseconds);
				}
				www.Dispose();
				break;
			}
			count++;
		}
		// Reached only when all three tries failed; a null WWW breaks out early without calling
		// parser.
		if (count == WebFetchTries) {
			if (IsVerbosing) {
				Debug.Log("WWW Failed.");
			}
			if (parser != null) {
				parser(null, form);
			}
		}
		requestCount--;
	}
}
