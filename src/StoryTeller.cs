/*
 * Plays a story one word clip at a time through a single AudioSource. After startDelay, and after
 * sentenceDelay for each later sentence, ContinueStory moves to the next sentence. Update then
 * plays the next word whenever the source is idle. While the pigeon is scrambled, each word comes
 * from the scrambled sentences instead of the normal ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct Sentence
{
    public List<AudioClip> words;
}

public class StoryTeller : MonoBehaviour
{
    public Pigeon pigeon;
    public float startDelay, sentenceDelay;
    public AudioSource auSrc;
    public List<Sentence> normalSentences, scrambledSentences;

    private float sentenceTimer;
    private bool tellingStory;
    private int sentenceIndex, wordIndex;

    // Start is called before the first frame update
    void Start()
    {
        sentenceTimer = startDelay;
        tellingStory = false;
        // Starting at -1 makes the first ContinueStory call land on sentence 0.
        sentenceIndex = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (!tellingStory)
        {
            sentenceTimer -= Time.deltaTime;
            if (sentenceTimer <= 0)
            {
                // The countdown runs only while no sentence is playing, so sentenceDelay
                // effectively counts from the end of the previous sentence.
                sentenceTimer = sentenceDelay;
                ContinueStory();
            }
            return;
        }

        if (auSrc.clip == null || !auSrc.isPlaying)
        {
            wordIndex++;
            Sentence sentence;
            // The list is chosen for each word, so one sentence can switch between normal and
            // scrambled words partway through. scrambledSentences must have an entry at every
            // index that normalSentences has.
            if (!pigeon.IsScrambled())
            {
                sentence = normalSentences[sentenceIndex];
            } else
            {
                sentence = scrambledSentences[sentenceIndex];
            }

            if (wordIndex >= 0 && wordIndex < sentence.words.Count)
            {
                auSrc.clip = sentence.words[wordIndex];
                auSrc.Play();
            }
            else
            {
                tellingStory = false;
            }
        }
    }

    public void ContinueStory()
    {
        sentenceIndex++;
        wordIndex = -1;
        // Only normalSentences bounds the index. After the last sentence, tellingStory stays false
        // and later calls keep increasing sentenceIndex.
        if (sentenceIndex >= 0 && sentenceIndex < normalSentences.Count)
        {
            tellingStory = true;
        }
    }
}
