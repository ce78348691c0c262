/*
 * Keeps a process-wide list of tag-handler factories and builds one handler from each factory for
 * a given input buffer. No two handlers may claim the same exclusive tag. FindHandler asks every
 * handler whether it can handle the current input, and at most one may answer yes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Framework.UXLibrary.Helper.Bbcode
{
    public class TagHandlers
    {
        /// <summary>
        /// This is a static list of handler factories handling a specific tag.
        /// </summary>
        static List<ITagHandlerFactory> registeredFactories = new List<ITagHandlerFactory>()
        {
            new LinebreakFactory(),
            new BoldFactory(),
            new ItalicsFactory(),
            new HttpLinkFactory()
        };

        private List<ITagHandler> handlers = new List<ITagHandler>();
        /// <summary>
        /// Collects the exclusive tags claimed so far by this instance's handlers, so that a
        /// duplicate claim can be rejected.
        /// </summary>
        private HashSet<string> exclusiveTags = new HashSet<string>();
        
        public ITagHandler FindHandler()
        {
            var matchedHandlers = handlers.Where(handler => handler.CanHandle());
            // The query is lazy, so FirstOrDefault evaluates CanHandle again. The method returns
            // null when no handler matches and throws when two or more match.
            if (matchedHandlers.Count() > 1)
                throw new BbcodeMultipleHandlersException(matchedHandlers);

            return matchedHandlers.FirstOrDefault();
        }

        public bool IsClosingTag()
        {
            return handlers.Any(handler => handler.IsClosing());
        }

        protected void AddHandler(ITagHandler handler)
        {
            // A duplicate tag throws before the handler is added, but tags of this handler checked
            // earlier in the loop stay in the set.
            foreach (var tag in handler.ExclusiveTags())
            {
                if (exclusiveTags.Contains(tag))
                    throw new BbcodeException("tag " + tag + " is already processed by other handler");
                else
                    exclusiveTags.Add(tag);
            }
            Toolkit.Logger.Debug("Adding BBCode handler with exclusive tags: " + String.Join(", ", handler.ExclusiveTags().ToArray()), handler);
            handlers.Add(handler);
        }

        public static void RegisterDefaultHandler(ITagHandlerFactory factory)
        {
            // The lock keeps registration from changing the list while GetDefaultHandlers is
            // iterating it.
            lock (registeredFactories) registeredFactories.Add(factory);
        }

        public static TagHandlers GetDefaultHandlers(BbcodeBuffer inputStream)
        {
            var handlers = new TagHandlers();

            lock (registeredFactories)
            {
                // Handlers are built in registration order. A registered factory whose handler
                // claims an existing tag makes every later call throw.
                foreach (var factory in registeredFactories)
                    handlers.AddHandler(factory.Create(inputStream));
            }

            return handlers;
        }
    }
}
