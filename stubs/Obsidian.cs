// Stand-in for taldario's Obsidian library (interactions shown as views), which cannot be had.
using System;
using System.Collections.Generic;

namespace taldario.Obsidian
{
    public interface IInteractionInvoker
    {
        void Invoke<T>(T interaction);
    }
}

namespace taldario.Obsidian.Interaction
{
    public static class ViewRegistry
    {
        private static readonly Dictionary<Type, Type> ViewTypes = new Dictionary<Type, Type>();

        public static void RegisterInteraction(Type interactionType, Type viewType) => ViewTypes[interactionType] = viewType;

        public static Type GetViewType(Type interactionType) => ViewTypes[interactionType];
    }
}

namespace taldario.Obsidian.Trigger
{
    public interface IInteractionRequest { }

    public class InteractionRequest : IInteractionRequest { }
}
