// Stand-in for the iTween add-on: ScaleTo lands on the end scale at once instead of tweening.
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, spring }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        target.transform.localScale = (Vector3)args["scale"];
    }
}
