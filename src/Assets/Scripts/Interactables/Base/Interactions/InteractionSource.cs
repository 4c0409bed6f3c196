using System.Collections.Generic;

namespace Interactables.Base.Interactions
{
    public interface InteractionSource
    {
        /// <summary>
        /// Returns the interactions this object offers to the given character.
        /// </summary>
        IEnumerable<Interaction> GetInteractions(CharacterBase user);
    }
}
