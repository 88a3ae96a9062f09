using System;
using System.Collections.Generic;

using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.Shapes.Manipulator;

  
namespace Ixtador.Framework.Factory
{
    /// <summary>
    /// Factory to create Shape, ShapeManipulator, ShapeTransformation and IxtadorAssociationHandler objects.
    /// </summary>
    public sealed class ShapeFactory
    {
        #region Fields
        /// <summary>
        /// List of Custom factories.
        /// </summary>
        static List<CustomShapeFactory> customFactories;

        /// <summary>
        /// Starting index into customFactories: 0 includes the built-in factory at slot 0, 1 skips
        /// it.
        /// </summary>
        static int index;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Static constructor.
        /// </summary>
        static ShapeFactory()
        {
            //Initialize the factory list.
            customFactories = new List<CustomShapeFactory>();

            //Add the built in factory to the list of factories;
            customFactories.Add(new CustomShapeFactory());
        }

        /// <summary>
        /// A private constructor.  Private constructor and only
        /// public properties means the class is a static class.
        /// </summary>
        private ShapeFactory()
        {
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Determines whether default shape factory is going to be completely ignored or not
        /// </summary>
        public static bool IgnoreDefaultFactory
        {
            get
            {
                // Holds only because the built-in factory is always added first in the static
                // constructor.
                return index == 1;
            }
            set
            {
                index = value ? 1 : 0;
            }
        }

        #endregion Properties

        #region Public Functions
        /// <summary>
        /// Method to add a custom shape creator to the global list of creators.
        /// </summary>
        /// <param name="factory">
        /// An instance of a custom factory to create new shapes, shape
        /// manipulators and shape transformation.
        /// </param>
        public static void AddCustomShapeFactoryInstance(CustomShapeFactory factory)
        {
            // Appended after the built-in factory, so when it is not ignored the built-in one
            // answers first for every type it knows.
            customFactories.Add(factory);
        }

        /// <summary>
        /// Create a new shape of the type specified.
        /// </summary>
        /// <param name="shapeType">The IxtadorShapeType of a shape desired.</param>
        /// <returns> A Shape object if the given type is supported</returns>
        public static IxtadorShape CreateShape(IxtadorShapeType shapeType)
        {
            IxtadorShape shape = null;
            {
                // Search stops at the first factory that returns a shape; null means no factory
                // supports the type.
                for (int i = index; i < customFactories.Count; ++i)
                {
                    shape = customFactories[i].CreateShape(shapeType);
                    if (shape != null) break;
                }
            }
            return shape;
        }

        /// <summary>
        /// Gets a shape manipulator for a specific shape type.
        /// </summary>
        /// <param name="manipulatorType">The type of manipulator to get for a specific shape type</param>
        /// <returns>A ShapeManipulator object that is specific for the IxtadorGeometricShape type</returns>
        public static IShapeManipulator GetManipulator(IxtadorManipulatorType manipulatorType)
        {
            IShapeManipulator manipulator = null;
            {
                for (int i = index; i < customFactories.Count; ++i)
                {
                    manipulator = customFactories[i].GetManipulator(manipulatorType);
                    if (manipulator != null) break;
                }
            }
            return manipulator;
        }

        /// <summary>
        /// Gets an <see cref="IShapeAssociationHandler"/> instance
        /// </summary>
        /// <param name="associationHandlerType">Type of the association handler</param>
        /// <param name="document">Current <see cref="ShapeDocument"/></param>
        /// <returns>Required <see cref="IShapeAssociationHandler"/> instance</returns>
        public static IShapeAssociationHandler GetAssociationHandler(IxtadorAssociationHandlerType associationHandlerType, ShapeDocument document)
        {
            IShapeAssociationHandler associationHandler = null;
            {
                for (int i = index; i < customFactories.Count; ++i)
                {
                    associationHandler = customFactories[i].GetAssociationHandler(associationHandlerType);
                    if (associationHandler != null)
                    {
                        // The document is set only on the handler that is returned, after a
                        // factory has produced it.
                        associationHandler.Document = document;
                        break;
                    }
                }
            }

            return associationHandler;
        }

        #endregion Public Functions
    }
}
