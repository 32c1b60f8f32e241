/*
 * Drives a portrait's expressions and blinking. Awake indexes child objects whose names contain
 * "face" and finds the "nictation" overlay. ShowFace hides all faces, then either shows the
 * matching one or, for face 1, starts a blink loop after two seconds. The blink is a DOTween
 * sequence of fades on the overlay that restarts itself every five seconds. Only one sequence is
 * kept in m_Seq, and it is killed before a new one starts.
 */
using System.Collections.Generic;
using DG.Tweening;
using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;

public class RoleFace : MonoBehaviour {

    Image m_NictationImage;

    Dictionary<string,GameObject> m_FaceDic;

    Sequence m_Seq;

    void Awake() {
        m_FaceDic = new Dictionary<string, GameObject>();

        for (int i = 0; i < transform.childCount; i++) {
            Transform trans = transform.GetChild(i);
            // Dictionary.Add throws on duplicate child names, and transform.Find needs a child
            // called "nictation" or the GetComponent call fails.
            if (trans.gameObject.name.Contains("face")) {
                m_FaceDic.Add(trans.gameObject.name, trans.gameObject);
            }
        }
        m_NictationImage = transform.Find("nictation").gameObject.GetComponent<Image>();
    }


    public void ShowFace(int faceID) {

        foreach (var pair in m_FaceDic) {
            pair.Value.SetActive(false);
        }

        if (m_Seq != null) {
            m_Seq.Pause();
            m_Seq.Kill();
            m_Seq = null;
        }
        CancelInvoke("PlayNictation");

        if (faceID == 1) {
            Invoke("PlayNictation", 2);
        }
        else {
            // Face ID 3 looks up the child "face3"; an ID with no such child leaves every face
            // hidden.
            string key = "face" + faceID;
            GameObject obj;
            if (m_FaceDic.TryGetValue(key, out obj)) {
                obj.SetActive(true);
            }
        }

        m_NictationImage.gameObject.SetActive(true);

        m_NictationImage.color = Norvario.SDK.Tools.GetColor(255, 255, 255, 0);
    }

    public void StopFace() {
        CancelInvoke("PlayNictation");
        if (m_Seq != null) {
            m_Seq.Pause();
            m_Seq.Kill();
            m_Seq = null;

            m_NictationImage.DOFade(0, 0.1f);
        }
    }

    void PlayNictation() {
        if (m_Seq != null) {
            m_Seq.Pause();
            m_Seq.Kill();
            m_Seq = null;
        }

        m_Seq = DOTween.Sequence().SetAutoKill(true);
        m_Seq.Insert(0.5f, m_NictationImage.DOFade(0, 0.2f));
        m_Seq.Insert(0.7f, m_NictationImage.DOFade(1, 0.2f));
        m_Seq.Insert(0.9f, m_NictationImage.DOFade(0, 0.2f));
        m_Seq.Insert(0.11f, m_NictationImage.DOFade(1, 0.2f));
        m_Seq.InsertCallback(5.0f, () => {
            PlayNictation();
        });
        m_Seq.PlayForward();
    }

    public void SetRoleColor(Color color) {
        // The overlay takes the tint's channels with a zero last argument, so tinting keeps it
        // hidden until a blink fades it in.
        m_NictationImage.color = Norvario.SDK.Tools.GetColor(color.r, color.g, color.b, 0);

        foreach (var pair in m_FaceDic) {
            pair.Value.GetComponent<Image>().color = color;
        }
        gameObject.GetComponent<Image>().color = color;
    }
}
