/*
 * Base component with empty virtual hooks for adding a row and clearing, for subclasses to
 * override.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GoogleFu
{
    public class GoogleFuComponentBase : MonoBehaviour
    {
        virtual public void AddRowGeneric(List<string> input)
        {

        }

        virtual public void Clear()
        {

        }

    }
}
