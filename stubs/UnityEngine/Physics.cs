// Stand-in for the Unity engine: 2D physics (Rigidbody2D under gravity, Collider2D, trigger contacts told by the host).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Moves its object each fixed step: velocity.y gains -9.81 * gravityScale per second.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    /// <summary>Has no shape: the host says when two colliders touch.</summary>
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public static partial class Host
    {
        sealed class Contact
        {
            public Collider2D a;
            public Collider2D b;
        }

        static readonly List<Contact> contacts = new List<Contact>();

        /// <summary>Contact between the colliders of a and b: Enter, then a frame with Stay.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            if (ca == null || cb == null) throw new ArgumentException("Touch: " + (ca == null ? a.name : b.name) + " has no Collider2D");
            Contact contact = BeginContact(ca, cb);
            Frame();
            if (contact != null) EndContact(contact);
        }

        static bool Valid(Contact c) =>
            c.a != null && c.b != null && c.a.isActiveAndEnabled && c.b.isActiveAndEnabled;

        /// <summary>Null when either collider is disabled or inactive.</summary>
        static Contact BeginContact(Collider2D a, Collider2D b)
        {
            var c = new Contact { a = a, b = b };
            if (!Valid(c)) return null;
            contacts.Add(c);
            Trigger(a, "OnTriggerEnter2D", b);
            Trigger(b, "OnTriggerEnter2D", a);
            return c;
        }

        static void EndContact(Contact c)
        {
            RemoveRef(contacts, c);
        }

        /// <summary>Trigger messages go to every MonoBehaviour of the collider's object, enabled or not (as in the engine).</summary>
        static void Trigger(Collider2D self, string message, Collider2D other)
        {
            if (!self.gameObject.activeInHierarchy) return;
            foreach (Component c in self.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed) Message(c, message, other, true);
            }
        }

        static void StepPhysics()
        {
            foreach (Component c in all.ToArray())
            {
                if (c is Rigidbody2D rb && !rb.destroyed && rb.gameObject.activeInHierarchy)
                {
                    rb.velocity.y += -9.81f * rb.gravityScale * Dt;
                    rb.transform.position += (Vector3)(rb.velocity * Dt);
                }
            }
            foreach (Contact c in contacts.ToArray())
            {
                if (IndexRef(contacts, c) < 0) continue;
                if (!Valid(c))
                {
                    RemoveRef(contacts, c);
                    continue;
                }
                Trigger(c.a, "OnTriggerStay2D", c.b);
                Trigger(c.b, "OnTriggerStay2D", c.a);
            }
        }
    }
}
