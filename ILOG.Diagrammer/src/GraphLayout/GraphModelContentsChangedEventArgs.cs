using System;
using ILOG.Diagrammer;

namespace ILOG.Diagrammer.GraphLayout
{
    /// <summary>
    /// Provides data for the
    /// <see cref="IGraphModel.ContentsChanged"/> event.
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    public class GraphModelContentsChangedEventArgs: EventArgs
    {
        private IGraphModel _model;
        private GraphModelContentsChangedEventAction _action;
        private object _nodeOrLink;

        /// <summary>
        /// Constructs an event argument with model, action and nodeOrLink provided.
        /// </summary>
        /// <param name="model">The graph model to which this argument is working on.</param>
        /// <param name="action">Action on the graph model.</param>
        /// <param name="nodeOrLink">The node or link to which the action applied.</param>
        public GraphModelContentsChangedEventArgs(IGraphModel model, GraphModelContentsChangedEventAction action, object nodeOrLink)
        {
            _model = model;
            _action = action;
            _nodeOrLink = nodeOrLink;
        }

        /// <summary>
        /// The graph model to which this argument is working on.
        /// </summary>
        public IGraphModel Model { get { return _model; } }

        /// <summary>
        /// Action on the graph model.
        /// </summary>
        public GraphModelContentsChangedEventAction Action { get { return _action; } }

        /// <summary>
        /// The node or link to which the action applied.
        /// </summary>
        public object NodeOrLink { get { return _nodeOrLink; } }

        /// <summary>
        /// Tests if the event comes from certain updating operation.
        /// </summary>
        /// <remarks>
        /// If so, that means the model has not completed its update and may not have been in a valid state.
        /// This auxiliary method is intended to let providers of expensive operations to ignore unnecessary
        /// event callback.
        /// </remarks>
        /// <returns>If the action is Updating</returns>
        public bool IsUpdating()
        {
            // EndUpdate takes precedence, so an action carrying both the EndUpdate and Updating
            // bits reports false.
            if (IsEndUpdate())
            {
                // an end-updating implied updating
                // but we will reject this
                return false;
            }
            // Action is a flag set, so the bit is tested rather than compared. BeginUpdate
            // combined with Updating still reports true.
            if ((_action & GraphModelContentsChangedEventAction.Updating) != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests if the event is a 'begin updating' event.
        /// </summary>
        /// <returns>If the action is BeginUpdate</returns>
        public bool IsBeginUpdate()
        {
            // True whenever the bit is set, even alongside other flags such as EndUpdate.
            return (_action & GraphModelContentsChangedEventAction.BeginUpdate) != 0;
        }

        /// <summary>
        /// Tests if the event is a 'end updating' event.
        /// </summary>
        /// <returns>If the action is EndUpdate</returns>
        public bool IsEndUpdate()
        {
            return (_action & GraphModelContentsChangedEventAction.EndUpdate) != 0;
        }


    }
}
