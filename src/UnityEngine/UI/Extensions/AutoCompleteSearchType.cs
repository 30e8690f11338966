/*
 * Picks the autocomplete search strategy, either array sorting or a LINQ query.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public enum AutoCompleteSearchType {
        ArraySort,
        Linq
    }
}
