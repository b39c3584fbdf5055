using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CysaTix.XNAEngine
{
    /// <summary>
    /// An object placed in the virtual view, relative to its parent. Its world position, bounding
    /// rectangle and hit tests are in device pixels.
    /// </summary>
    public class GameObject2D : IGameObject
    {
        public GameObject2D()
        {
            CanDraw = true;
            LocalScale = Vector2.One;
            Children = new List<GameObject2D>();
        }

        public string Tag { get; set; }
        public int Z { get; set; }
        public bool CanDraw { get; set; }
        public GameObject2D Parent { get; private set; }
        public List<GameObject2D> Children { get; private set; }

        public Vector2 LocalPosition { get; set; }
        public Vector2 LocalScale { get; set; }
        public float LocalRotation { get; set; }

        public virtual float Width { get; protected set; }
        public virtual float Height { get; protected set; }

        public bool IsBoundingRequired { get; set; }

        public Vector2 WorldPosition
        {
            get
            {
                // LocalPosition is in virtual-view units; DeviceScale turns it into device pixels,
                // summed up through the parents. Parent rotation and scale do not move the
                // children.
                Vector2 position = LocalPosition * SceneManager.RenderContext.DeviceScale;
                return Parent == null ? position : Parent.WorldPosition + position;
            }
        }

        /// <summary>
        /// The world rectangle, or null when the object does not need one.
        /// </summary>
        public Rectangle? BoundingRect
        {
            get
            {
                if (!IsBoundingRequired)
                    return null;
                // Only the object's own LocalScale applies, not its parents'. Width 100 at scale
                // 0.5 with DeviceScale 2 gives 100 pixels; the int casts drop fractions.
                Vector2 size = new Vector2(Width, Height) * LocalScale * SceneManager.RenderContext.DeviceScale;
                Vector2 position = WorldPosition;
                return new Rectangle((int)position.X, (int)position.Y, (int)size.X, (int)size.Y);
            }
        }

        public void Translate(Vector2 position)
        {
            LocalPosition = position;
        }

        public void Translate(float x, float y)
        {
            LocalPosition = new Vector2(x, y);
        }

        public void Rotate(float rotation)
        {
            LocalRotation = rotation;
        }

        public void Scale(float scale)
        {
            LocalScale = new Vector2(scale);
        }

        public bool HitTest(Vector2 point)
        {
            Rectangle? rect = BoundingRect;
            // An object without a bounding rectangle never hits.
            return rect.HasValue && rect.Value.Contains(point);
        }

        public bool HitTest(GameObject2D other)
        {
            Rectangle? rect = BoundingRect;
            Rectangle? otherRect = other.BoundingRect;
            return rect.HasValue && otherRect.HasValue && rect.Value.Intersects(otherRect.Value);
        }

        /// <summary>
        /// A child is added once; adding it again changes nothing.
        /// </summary>
        public void AddChild(IGameObject child)
        {
            // The cast throws for a child that is not a GameObject2D.
            var child2D = (GameObject2D)child;
            if (Children.Contains(child2D))
                return;
            Children.Add(child2D);
            // Parent is set only here and is never cleared.
            child2D.Parent = this;
        }

        public virtual void Initialize()
        {
            foreach (var child in Children)
                child.Initialize();
        }

        public virtual void LoadContent(ContentManager contentManager)
        {
            foreach (var child in Children)
                child.LoadContent(contentManager);
        }

        public virtual void Update(RenderContext renderContext)
        {
            // A copy is iterated so that a child's update may add or remove children.
            foreach (var child in Children.ToList())
                child.Update(renderContext);
        }

        /// <summary>
        /// Draws nothing of its own; the children are drawn in ascending Z, higher on top.
        /// </summary>
        public virtual void Draw(RenderContext renderContext)
        {
            if (!CanDraw)
                return;
            // OrderBy is stable, so children with equal Z keep the order they were added in. With
            // CanDraw false the whole subtree is hidden.
            foreach (var child in Children.OrderBy(f => f.Z))
                child.Draw(renderContext);
        }
    }
}
