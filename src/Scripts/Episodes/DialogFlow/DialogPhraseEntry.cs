/*
 * Picks one variant at random; the integer Range excludes its upper bound, and an empty list
 * throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogPhraseEntry
{
    public List<string> variants;

    public string GetRandomPhrase()
    {
        return variants[UnityEngine.Random.Range(0,variants.Count)];
    }
}
