namespace Brilemex;

using System;
using JetBrains.Annotations;

/// <summary>Holds a container of the given <typeparamref name="T" /> that can be accessed by calling
/// <see cref="GetValidValue" />. When the value becomes invalid it is released, and the <see
/// cref="GetValidValue" /> call creates a new instance with the given <see
/// cref="SuppressibleCache{T}.create">creation function</see>.</summary>
public sealed class SuppressibleCache<T> : IDisposable
    where T : IDisposableResource
{
    /// <summary>The creation function to create a new instance of <typeparamref name="T" /> when the previous one
    /// expires.</summary>
    [NotNull] private readonly Func<T> create;
    /// <summary>
    /// Number of open suppression scopes; while above zero GetValidValue throws.
    /// </summary>
    private int suppressionCount;

    [CanBeNull]
    private T value;

    /// <summary>Initializes a new instance of the <see cref="SuppressibleCache{T}" /> class.</summary>
    public
        SuppressibleCache([NotNull] Func<T> create)
    {
        this.create = create;
        // The value is created eagerly, so the creation function runs once at construction.
        value = this.create();
    }

    /// <summary>Releases the <typeparamref name="T" /> instance.</summary>
    public void
        Dispose()
        => value?.Dispose();

    /// <summary>Gets a valid instance of <typeparamref name="T" /> that either exists already or is created now.
    /// </summary>
    public T
        GetValidValue()
    {
        if (suppressionCount > 0)
            throw new InvalidOperationException();

        if (value == null)
            // First time getting it.
            value = create();
        else if (!value.IsValid)
            Recreate();

        return value;
    }

    /// <summary>Recreates an instance of <typeparamref name="T" />.</summary>
    public void
        Recreate()
    {
        // Does nothing while the value is released, such as during suppression.
        if (value != null)
        {
            value.Dispose();
            value = create();
        }
    }

    /// <summary>Cleans up the given container and returns an <see cref="IDisposable" /> that will prevent the use of
    /// the value until it's disposed.</summary>
    [NotNull]
    public IDisposable
        Suppress()
        => new SuppressionScope(this);

    /// <summary>The object that actually implements <see cref="SuppressibleCache{T}.Suppress" />.</summary>
    private sealed class SuppressionScope : IDisposable
    {
        /// <summary>The container being suppressed.</summary>
        [NotNull] private readonly SuppressibleCache<T> container;

        /// <summary>Initializes a new instance of the <see cref="SuppressionScope" /> class.</summary>
        public SuppressionScope([NotNull] SuppressibleCache<T> container)
        {
            this.container = container;

            // Only the first scope on a live value disposes it; nested scopes just increment the
            // count.
            if (container is not { suppressionCount: 0, value: not null })
            {
                container.suppressionCount++;
                return;
            }

            container.value.Dispose();
            // Clearing the field keeps Dispose and Recreate from touching the released instance.
            container.value = default;
            container.suppressionCount++;
        }

        /// <inheritdoc />
        public void
            Dispose()
        {
            if (container.suppressionCount <= 0)
                throw new InvalidOperationException("Value has already been released.");

            container.suppressionCount--;
            // The last scope to close rebuilds the value right away, so a failing create surfaces
            // here.
            if (container.suppressionCount == 0) container.GetValidValue();
        }
    }
}
