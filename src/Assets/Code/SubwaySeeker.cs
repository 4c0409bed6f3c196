/*
 * Finds routes between stations in the graph of SubwayRTSNode children under the "PathGrid"
 * object, and reports which line holds a node and which way a train moves along it. Init must run
 * before the other calls: it caches all child nodes and groups them into one list per SubwayLineE
 * value. FindPath grows every loop-free path out of the start node, one hop per round for 100
 * rounds, then keeps only the paths that end at the target and stores the first in targetPath.
 * Every extension is a new copied list, so a stored path is never changed later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SubwaySeeker : MonoBehaviour {
    private List<SubwayRTSNode> graph;
    #region Singleton
    private static SubwaySeeker instance;
    /// <summary>
    /// Resolves the instance lazily from the SubwaySeeker on the GameObject named "PathGrid". It
    /// returns null if that object is absent and tries again on the next access.
    /// </summary>
    public static SubwaySeeker Instance {
        get {
            if (instance != null) {
                return instance;
            }

            GameObject pathGrid = GameObject.Find("PathGrid");
            if (pathGrid != null) {
                instance = pathGrid.GetComponent<SubwaySeeker>();
            }
            return instance;
        }
    }
    #endregion
    SubwayRTSNode startNode;
    SubwayRTSNode targetNode;

    public List<SubwayRTSNode> targetPath;

    public List<SubwayRTSNode>[] subwayLineList;
    bool isInit;

    private void Awake() {
    }

    public void Init() {
        graph = GetComponentsInChildren<SubwayRTSNode>().ToList();
        // The count of enum names, four, gives one line list per SubwayLineE value.
        int activeLines = Enum.GetNames(typeof(SubwayRTSNode.SubwayLineE)).Length;
        subwayLineList = new List<SubwayRTSNode>[activeLines];

        for (int i = 0; i < activeLines; i++) {
            // A node joins the list whose index equals its line's int value. Order within a list
            // follows GetComponentsInChildren, that is, hierarchy order, and
            // EnemyTrainMovementDirrection treats that order as the order along the line.
            subwayLineList[i] = graph.FindAll(node => (int)node.currentLine == i);
            subwayLineList[i].ForEach(a => Debug.Log(a.stationID));
        }
    }

    public void FindPath(string startPos, string endPos) {
        List<List<SubwayRTSNode>> availablePathes = new List<List<SubwayRTSNode>>();
        FindPath(availablePathes, startPos, endPos);
        int counter = 0;
        counter = 0;
        // Each round adds one node to every unfinished path, so routes longer than 100 hops are
        // never completed.
        while (counter < 100) {
            availablePathes = GetNearestConnections(availablePathes);
            counter++;
        }

        // remove unavailable pathes
        availablePathes.RemoveAll(a => a.Last() != targetNode);

        if (availablePathes.Count <= 0) {
            Debug.LogError("path between points not found");
        }

        targetPath = availablePathes.First();

        DebugPrint(availablePathes);

    }

    void FindPath(List<List<SubwayRTSNode>> availablePathes, string startPos, string endPos) {
        List<SubwayRTSNode> startPath = new List<SubwayRTSNode>();
        startNode = FindNode(startPos);
        startPath.Add(startNode);
        availablePathes.Add(startPath);

        targetNode = FindNode(endPos);
    }

    /// <summary>
    /// Every unfinished path is replaced by one copy per connection of its last node, and copies
    /// that would revisit a node are dropped, so paths never loop and dead-end paths vanish. Paths
    /// that already reach the target are kept unchanged.
    /// </summary>
    List<List<SubwayRTSNode>> GetNearestConnections(List<List<SubwayRTSNode>> availablePathes) {
        List<List<SubwayRTSNode>> oldPathes = new List<List<SubwayRTSNode>>();
        List<List<SubwayRTSNode>> newPathes = new List<List<SubwayRTSNode>>();

        foreach (var path in availablePathes) {
        
            // paths that already end at the target need no further iteration
            if (path.Last() == targetNode) {
                continue;
            }

            // iterate all connections from last element of the path
            foreach (var connecion in path.Last().connections) {
                bool isSame = false;

                List<SubwayRTSNode> inners = new List<SubwayRTSNode>();
                inners.AddRange(path);

                var conNode = FindNode(connecion.node);
                if (inners.Contains(conNode)) {
                    isSame = true;
                }

                inners.Add(conNode);

                if (!isSame) {
                    newPathes.Add(inners);
                }

                // in any case, path should be removed since it's last params are invalid
                oldPathes.Add(path);
            }
        }

        foreach (var oldPath in oldPathes) {
            availablePathes.Remove(oldPath);
        }
        availablePathes.AddRange(newPathes);

        return availablePathes;
    }

    /// <summary>
    /// Linear search that returns the first node whose stationID matches. If none matches, it logs
    /// an error and returns null.
    /// </summary>
    private SubwayRTSNode FindNode(string id) {
        // search through children
        for (int i = 0; i < graph.Count; i++) {
            if (graph[i].stationID.Equals(id)) {
                return graph[i];
            }
        }
        Debug.LogError("station " + id + " nod found in graph");
        return null;
    }

    private SubwayRTSNode FindNode(GameObject go) {
        for (int i = 0; i < graph.Count; i++) {
            if (graph[i].gameObject == go) {
                return graph[i];
            }
        }
        Debug.LogError("station " + (go != null ? go.name : "null") + " nod found in graph");
        return null;
    }

    void DebugPrint(List<List<SubwayRTSNode>> availablePathes) {
        foreach (var inner in availablePathes) {
            string str = string.Empty;
            foreach (var og in inner) {
                str += og.gameObject.name + " ";
            }
        }
    }

    /// <summary>
    /// Returns the line list that contains pos. It logs an error and returns null when Init has not
    /// run or no line contains the node.
    /// </summary>
    public List<SubwayRTSNode> GetSubwayLine(SubwayRTSNode pos) {
        if (subwayLineList != null) {
            for (int i = 0; i < subwayLineList.Length; i++) {
                if (subwayLineList[i].Contains(pos)) {
                    return subwayLineList[i];
                }
            }
        }

        Debug.LogError("subway line containing " + pos + " not found");
        return null;
    }

    /// <summary>
    /// Four nodes around a position. SubwayDirectionsController shows each one in its own slot and
    /// hides any slot whose node is null.
    /// </summary>
    public class SubwayNavigationDirections {
        public SubwayRTSNode currentLinePostion;
        public SubwayRTSNode prevLinePosition;
        public SubwayRTSNode nextLinePosition;
        public SubwayRTSNode otherLinePosition;
    }

    /// <summary>
    /// Returns 1 when prevPos comes earlier in curPos's line list than curPos, and -1 when it comes
    /// later. It returns 0 when prevPos is on another line or equals curPos. Example: on line
    /// [S1,S2,S3] with cur S3 and prev S2, indexPrev 1 is less than indexCur 2, so the result is 1.
    /// </summary>
    public int EnemyTrainMovementDirrection(SubwayRTSNode curPos, SubwayRTSNode prevPos) {
        Debug.Log("EnemyTrainMovementDirrection" + curPos.stationID + " " + prevPos.stationID);
        List<SubwayRTSNode> currentLine = GetSubwayLine(curPos);
        if (!currentLine.Contains(prevPos)) {
            return 0;
        }

        if (curPos == prevPos) {
            return 0;
        }

        int indexCur = currentLine.IndexOf(curPos);
        int indexPrev = currentLine.IndexOf(prevPos);

        if(indexPrev < indexCur) {
            return 1;
        } else {
            return -1;
        }
    }
}
