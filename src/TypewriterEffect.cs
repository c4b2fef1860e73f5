/*
 * Types a string into a TMP label at writingSpeed characters per second. It returns the coroutine
 * so a caller can yield on it until the full text shows.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    [SerializeField] private float writingSpeed = 5f;

    public Coroutine Run(string textToType, TMP_Text textLabel)
    {
        return StartCoroutine(TypeText(textToType, textLabel));
    }

    private IEnumerator TypeText(string textToType, TMP_Text textLabel)
    {
        textLabel.text = string.Empty;

        float t = 0f;
        int charIndex = 0;

        while(charIndex < textToType.Length)
        {
            t += Time.deltaTime * writingSpeed;
            // The shown count is the floor of the characters elapsed; for example, 5 per second
            // after 0.5 s shows 2. The clamp keeps Substring in range.
            charIndex = Mathf.FloorToInt(t);
            charIndex = Mathf.Clamp(charIndex, 0, textToType.Length);

            textLabel.text = textToType.Substring(0, charIndex);

            yield return null;
        }
        textLabel.text = textToType;
    }
}
