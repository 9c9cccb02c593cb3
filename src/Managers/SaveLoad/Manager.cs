/*
 * Declares an empty manager type deriving from BaseManager, with no members of its own.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace BRINOLIO.Managers.SaveLoad
{
    using Serialization;
    using BRINOLIO.Database;


    public class Manager : BaseManager<Manager>
    {

    }
}
