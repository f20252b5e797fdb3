/*
 * Shows a score as a label that rises and fades over a world position. Start places it and reads
 * the sign of the text, Update moves it up, and OnGUI draws it until alpha runs out and then
 * destroys it.
 */
using System;
using System.Linq;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class FlyOutScore : MonoBehaviour
{
    public string text = "";
    public float alpha = 1;
    public float yOffset = 1.6f;
    public float ySpeed = 2;
    public ControlScript scriptControls;
    Camera cam;
    bool isNegative;
    public FlyOutScore() {}
    public virtual void Update()
    {
        float y = gameObject.transform.position.y + ySpeed * Time.deltaTime;
        Vector3 position = gameObject.transform.position;
        position.y = y;
        gameObject.transform.position = position;
    }

    public virtual void OnGUI()
    {
        // OnGUI runs several times per frame, so alpha drops only on Repaint; at half a unit per
        // second, alpha 1 lasts 2 seconds.
        if (Event.current.type == EventType.Repaint) alpha -= Time.deltaTime / 2;
        if (alpha <= 0)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        else
        {
            if (isNegative)
            {
                GUI.color = Color.red;
            }

            Vector3 pos;
            Color guiColor = GUI.color;
            guiColor.a = alpha;
            GUI.color = guiColor;
            pos = cam.WorldToScreenPoint(gameObject.transform.position);
            // Adding half the background height and flipping to GUI coordinates puts the
            // background's bottom edge at the projected point: for screen y s and height h, the
            // rect spans Screen.height - s - h to Screen.height - s.
            pos.y = pos.y + scriptControls.FlyOutBcgRectSize.y / 2;
            GUI.DrawTexture(new Rect(pos.x - scriptControls.FlyOutBcgRectSize.x / 2, Screen.height - pos.y - scriptControls.FlyOutBcgRectSize.y / 2, scriptControls.FlyOutBcgRectSize.x, scriptControls.FlyOutBcgRectSize.y), scriptControls.FlyoutNumBcg, ScaleMode.StretchToFill, true);
            GUI.Label(new Rect(pos.x, Screen.height - pos.y, 0, 0), text, scriptControls.scoreTargetFlyoutTextStyle);
        }
    }

    public virtual void Start()
    {
        cam = GameObject.Find("Main Camera").GetComponent(typeof(Camera)) as Camera;
        float y = gameObject.transform.position.y + yOffset;
        Vector3 position = gameObject.transform.position;
        position.y = y;
        gameObject.transform.position = position;
        // Speed depends on distance from the world origin, not the camera: a position of magnitude
        // 10 rises at 0.5 units per second.
        ySpeed = 5 / gameObject.transform.position.magnitude;
        if (text.Contains("-"))
        {
            isNegative = true;
        }

    }

    public virtual void Main() {}
}
