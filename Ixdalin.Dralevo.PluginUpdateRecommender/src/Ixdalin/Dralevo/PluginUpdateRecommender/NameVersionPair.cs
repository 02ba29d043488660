/*
 * Immutable record struct with value equality, pairing a name with a Version; two pairs are equal
 * when both fields match.
 */
using System;

namespace Ixdalin.Dralevo.PluginUpdateRecommender
{
    public readonly record struct NameVersionPair(string Name, Version Version);
}
