namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Keeps the changes made to the document for undo and redo; changes made while undoing or redoing are not recorded.</summary>
    internal class ChangeTracker : INotifyPropertyChanged
    {
        /// <summary>Occurs when <see cref="CanUndo"/> or <see cref="CanRedo"/> changes.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Gets the changes that can be undone, the last on top.</summary>
        internal Stack<IChangeCommand> UndoStack { get; } = new Stack<IChangeCommand>();

        /// <summary>Gets the undone changes that can be redone, the last undone on top.</summary>
        internal Stack<IChangeCommand> RedoStack { get; } = new Stack<IChangeCommand>();

        /// <summary>Gets a value indicating whether a change can be undone.</summary>
        internal bool CanUndo => this.UndoStack.Count > 0;

        /// <summary>Gets a value indicating whether a change can be redone.</summary>
        internal bool CanRedo => this.RedoStack.Count > 0;

        /// <summary>Gets a value indicating whether an undo or redo is running.</summary>
        internal bool UndoRedoOperationInProgress { get; private set; }

        /// <summary>Gets or sets a value indicating whether many form fields change at once (as one change).</summary>
        internal bool IsBulkFormChangeInProgress { get; set; }

        /// <summary>Records a change; the undone changes can't be redone after it.</summary>
        internal void RegisterChange(IChangeCommand command)
        {
            // Otherwise setters run by an undo or redo would push new commands and clear the redo
            // stack.
            if (this.UndoRedoOperationInProgress)
            {
                return;
            }

            this.Update(() =>
            {
                this.UndoStack.Push(command);
                // A new change makes the undone changes unreachable, so they are dropped.
                this.RedoStack.Clear();
            });
        }

        /// <summary>Undoes the last change.</summary>
        internal void Undo()
        {
            if (this.UndoStack.Count > 0)
            {
                IChangeCommand command = this.UndoStack.Peek();
                // The command is popped before it runs and pushed onto the redo stack only after
                // it returns, so if it throws it ends up in neither stack. CanUndo is reported
                // before the undo runs.
                this.Update(() => this.UndoStack.Pop());
                this.Run(command.Undo);
                this.Update(() => this.RedoStack.Push(command));
            }
        }

        /// <summary>Redoes the last undone change.</summary>
        internal void Redo()
        {
            if (this.RedoStack.Count > 0)
            {
                IChangeCommand command = this.RedoStack.Peek();
                // Same order as Undo, with the stacks swapped.
                this.Update(() => this.RedoStack.Pop());
                this.Run(command.Redo);
                this.Update(() => this.UndoStack.Push(command));
            }
        }

        /// <summary>Forgets every change.</summary>
        internal void ClearStacks()
        {
            this.Update(() =>
            {
                this.UndoStack.Clear();
                this.RedoStack.Clear();
            });
        }

        /// <summary>Runs an undo or redo.</summary>
        private void Run(Action action)
        {
            this.UndoRedoOperationInProgress = true;
            // The finally block resets the flag even if the action throws, so later changes are
            // still recorded.
            try
            {
                action();
            }
            finally
            {
                this.UndoRedoOperationInProgress = false;
            }
        }

        /// <summary>Changes the stacks and tells which of CanUndo and CanRedo changed.</summary>
        private void Update(Action change)
        {
            bool couldUndo = this.CanUndo;
            bool couldRedo = this.CanRedo;
            change();
            // Events fire only when a value flips. A stack going from 1 to 0 reports a change, but
            // going from 3 to 2 does not.
            if (couldUndo != this.CanUndo)
            {
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.CanUndo)));
            }

            if (couldRedo != this.CanRedo)
            {
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.CanRedo)));
            }
        }
    }
}
