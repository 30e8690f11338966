/*
 * On start, scales the tips transform up over half a second, holds it for three seconds, fades its
 * Image out over half a second, then loads the Menu scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class DisplayTips : MonoBehaviour
{
    public Transform tips;
    void Start()
    {
        StartCoroutine(LoadMainMenu());
    }
    IEnumerator LoadMainMenu()
    {
        tips.DOScale(Vector3.one, 0.5f);
        yield return new WaitForSeconds(3f);
        tips.GetComponent<UnityEngine.UI.Image>().DOColor(new Color(1, 1, 1, 0), 0.5f);
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("Menu");
    }
}
