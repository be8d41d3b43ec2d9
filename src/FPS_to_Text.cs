/*
 * Shows the smoothed frame time in milliseconds and frames per second on the attached Text every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS_to_Text : MonoBehaviour 
{
    float deltaTime = 0.0f;
    private Text textBox;

    void Start()
    {
        textBox = gameObject.GetComponent<Text>();
    }

    void Update()
    {
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms\n{1:0.} fps", msec, fps);
        // Smoothing runs after formatting, so the text shows the previous average; on the first
        // frame deltaTime is zero and fps is infinite.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        textBox.text= text;
    }

}
