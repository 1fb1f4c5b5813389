/*
 * Finds live Base objects in the scene to use as targets. It does this either by scanning every
 * Base through FindObjectsOfType or by a physics sphere overlap around a point, filtered by
 * collider name. A Base counts as alive when its HEALTH value is nonzero, and a LINE value below
 * zero matches any requested line. The Add methods append to a list the caller owns and never
 * clear it, while the Get methods build a temporary list and reduce it to one Base or null.
 * Callers share one lazily created instance through I.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TargetManager
{
    private static TargetManager _instance;
    
    public TargetManager()
    {
    }

    /// <summary>
    /// The instance is created on first read and then reused, so every caller sees the same object;
    /// it holds no other state.
    /// </summary>
    public static TargetManager I {
        get {
            if (_instance == null) {
                _instance = new TargetManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Appends every alive Base whose OBJECT_TYPE equals objType. The list is not cleared first, so
    /// repeated calls accumulate entries.
    /// </summary>
    public void AddAllTarget(List<Base> targetList, OBJECT_TYPE objType) {
        Base[] baseList = GameObject.FindObjectsOfType<Base>();
        for (int i = 0; i < baseList.Length; i++) {
            // Walks the array from last to first, so matches are appended in the reverse of the
            // scene search order.
            var l = baseList.Length - 1 - i;
            if (baseList[l].GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) == (int)objType && baseList[l].GetValue(BASE_VALUE_TYPE.HEALTH) != 0) {
                targetList.Add(baseList[l]);
            }
        }
    }

    public void AddTargetInLine(List<Base> targetList, OBJECT_TYPE objType, int line) {
        Base[] baseList = GameObject.FindObjectsOfType<Base>();
        for (int i = 0; i < baseList.Length; i++) {
            var l = baseList.Length - 1 - i;
            if (baseList[l].GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) == (int)objType && baseList[l].GetValue(BASE_VALUE_TYPE.HEALTH) != 0) {
                var unitLine = baseList[l].GetValue(BASE_VALUE_TYPE.LINE);
                if (unitLine < 0 || unitLine == line) {
                    targetList.Add(baseList[l]);
                }
            }
        }
    }

    public Base GetTargetInLine(OBJECT_TYPE objType, int line) {
        Base[] baseList = GameObject.FindObjectsOfType<Base>();
        List<Base> targetList = new List<Base>();
        for (int i = 0; i < baseList.Length; i++) {
            var l = baseList.Length - 1 - i;
            if (baseList[l].GetValue(BASE_VALUE_TYPE.OBJECT_TYPE) == (int)objType && baseList[l].GetValue(BASE_VALUE_TYPE.HEALTH) != 0) {
                var unitLine = baseList[l].GetValue(BASE_VALUE_TYPE.LINE);
                if (unitLine < 0 || unitLine == line) {
                    targetList.Add(baseList[l]);
                }
            }
        }
        Base target = null;
        // Distance is measured from the world origin, not from any unit, and only candidates
        // closer than 9999 units can be picked. With no candidate, the result is null.
        var nearestDistance = 9999f;
        for (int i = 0; i < targetList.Count; i++) {
            var distance = targetList[i].transform.position.magnitude;
            // The strict comparison keeps the earlier candidate on a tie, which is the later one
            // in the scene search order.
            if (nearestDistance > distance) {
                target = targetList[i];
                nearestDistance = distance;
            }
        }
        targetList.Clear();
        return target;
    }

    public void AddTargetInRange(List<Base> targetList, string names, Vector3 pos, float range, int line) {
        Collider[] all = Physics.OverlapSphere(pos, range);
        // The names are split on commas without trimming, and matching is a case-sensitive
        // substring test on the collider's name. Empty entries are dropped.
        var namelist = names.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < all.Length; i++) {
            var l = all.Length - 1 - i;
            for (int j = 0; j < namelist.Length; j++) {
                if (all[l].name.Contains(namelist[j])) {
                    var target = all[l].GetComponent<Base>();
                    if (target != null && target.GetValue(BASE_VALUE_TYPE.HEALTH) != 0) {
                        var unitLine = target.GetValue(BASE_VALUE_TYPE.LINE);
                        if (unitLine < 0 || unitLine == line) {
                            targetList.Add(target);
                        }
                    }
                }
            }
        }
    }

    public void AddTargetInRange(List<Base> targetList, string names, Vector3 pos, float range) {
        Collider[] all = Physics.OverlapSphere(pos, range);
        // Unlike the line overload, empty entries are kept. A string such as "a," yields an empty
        // entry, and Contains of an empty string is true, so every collider in range with a live
        // Base would match.
        var namelist = names.Split(',');
        for (int i = 0; i < all.Length; i++) {
            var l = all.Length - 1 - i;
            // A collider whose name contains several entries adds its Base once per matching
            // entry, so the list can hold duplicates.
            for (int j = 0; j < namelist.Length; j++) {
                if (all[l].name.Contains(namelist[j])) {
                    var target = all[l].GetComponent<Base>();
                    if (target != null && target.GetValue(BASE_VALUE_TYPE.HEALTH) != 0) {
                        targetList.Add(target);
                    }
                }
            }
        }
    }

    public Base GetTarget(string names, Vector3 pos, float range) {
        Collider[] all = Physics.OverlapSphere(pos, range);
        var namelist = names.Split(',');
        List<Base> targetList = new List<Base>();
        for (int i = 0; i < all.Length; i++) {
            var l = all.Length - 1 - i;
            for (int j = 0; j < namelist.Length; j++) {
                if (all[l].name.Contains(namelist[j])) {
                    var target = all[l].GetComponent<Base>();
                    if (target != null && target.GetValue(BASE_VALUE_TYPE.HEALTH) != 0) {
                        targetList.Add(target);
                    }
                }
            }
        }
        Base nearest = null;
        var nearestDistance = 9999f;
        for (int i = 0; i < targetList.Count; i++) {
            // Nearness is again measured from the world origin rather than from pos.
            var distance = targetList[i].transform.position.magnitude;
            if (nearestDistance > distance) {
                nearest = targetList[i];
                nearestDistance = distance;
            }
        }
        targetList.Clear();
        return nearest;
    }

    public Base GetTargetInRange(string names, Vector3 pos, float range, int line) {
        Collider[] all = Physics.OverlapSphere(pos, range);
        var namelist = names.Split(',');
        List<Base> targetList = new List<Base>();
        for (int i = 0; i < all.Length; i++) {
            var l = all.Length - 1 - i;
            for (int j = 0; j < namelist.Length; j++) {
                if (all[l].name.Contains(namelist[j])) {
                    var target = all[l].GetComponent<Base>();
                    if (target != null && target.GetValue(BASE_VALUE_TYPE.HEALTH) != 0) {
                        var unitLine = target.GetValue(BASE_VALUE_TYPE.LINE);
                        if (unitLine < 0 || unitLine == line) {
                            // With exactly two names, the first live, in-line collider matching
                            // the first name is returned at once, without any distance check.
                            // Colliders matching only the second name are collected and resolved
                            // by nearness below.
                            if (namelist.Length == 2 && j == 0) {
                                targetList.Clear();
                                return target;
                            }
                            targetList.Add(target);
                        }
                    }
                }
            }
        }
        Base nearest = null;
        var nearestDistance = 9999f;
        for (int i = 0; i < targetList.Count; i++) {
            // Distance here is measured from pos, so the result is the collected candidate closest
            // to the query point, or null if none was collected.
            var distance = (pos - targetList[i].transform.position).magnitude;
            if (nearestDistance > distance) {
                nearest = targetList[i];
                nearestDistance = distance;
            }
        }
        targetList.Clear();
        return nearest;
    }
}
