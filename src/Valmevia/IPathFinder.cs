/*
 * Contract for a grid path finder. Heuristic, diagonal, tie-break and search-limit options are
 * properties, and FindPath returns a node list from start to end; FindPathStop goes with the
 * Stopped flag.
 */
using System.Collections.Generic;

namespace Valmevia
{
    interface IPathFinder
    {
        bool Stopped { get; }

        HeuristicFormula Formula { get; set; }

        bool Diagonals { get; set; }

        bool HeavyDiagonals { get; set; }

        int HeuristicEstimate { get; set; }

        bool PunishChangeDirection { get; set; }

        bool TieBreaker { get; set; }

        int SearchLimit { get; set; }

        double CompletedTime { get; set; }

        void FindPathStop();

        List<PathFinderNode> FindPath(Point start, Point end);
    }
}
