/*
 * Extension methods that read Entity Framework metadata for one EdmProperty: its default value,
 * whether the store generates it as computed or identity, and whether it is nullable, part of the
 * key, or on the dependent side of a foreign key. Most read a named facet of the property's
 * TypeUsage. The foreign-key check instead scans the store-space associations of the given
 * ObjectContext.
 */
using System;
using System.Linq;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;

namespace SD.GalbeRa.Importers.EdmxImporter.CustomExtensions
{
    public static class EdmPropertyExtensions
    {
        public static string DefaultValueFromFacet(this EdmProperty property)
        {
            // A missing facet and a facet with a null value both give an empty string.
            var facet = property.TypeUsage.Facets.FirstOrDefault(f => f.Name == "DefaultValue" && f.Value != null);
            if (facet == null)
                return string.Empty;
            return facet.Value.ToString();

        }
        public static bool IsComputed(this EdmProperty storeProperty)
        {
            var facet = storeProperty.TypeUsage.Facets.FirstOrDefault(f => f.Name == "StoreGeneratedPattern" && f.Value != null);
            if (facet == null)
                return false;
            // ToLower makes the match case-insensitive, so "Computed" also counts.
            return facet.Value.ToString().ToLower() == "computed";
        }

        public static bool IsForeignKey(this EdmProperty storeProperty, ObjectContext context)
        {
            // Only properties on the dependent (ToProperties) side of a constraint count;
            // principal-side key columns give false.
            var hasFkConstraint = context.MetadataWorkspace.GetItems<AssociationType>(DataSpace.SSpace)
                                                            .SelectMany(a => a.ReferentialConstraints, (a, c) => new { a, c })
                                                            .Where(a => a.c.ToProperties.Contains(storeProperty))
                                                            .Select(a => a.c).Any();
            return hasFkConstraint;
        }

        public static bool IsIdentity(this EdmProperty storeProperty)
        {
            var facet = storeProperty.TypeUsage.Facets.FirstOrDefault(f => f.Name == "StoreGeneratedPattern" && f.Value != null);
            if (facet == null)
                return false;
            return facet.Value.ToString().ToLower() == "identity";
        }
        /// <summary>
        /// Nullable is explicitly defined in CSDL in the property, so we don't need to look in '.Facets'.
        /// </summary>
        public static bool IsNullable(this EdmProperty storeProperty)
        {
            return storeProperty.Nullable;
        }

        public static bool IsPrimaryKey(this EdmProperty storeProperty)
        {
            // Key names are compared case-insensitively; the cast requires an EntityType as the
            // declaring type.
            return ((EntityType)storeProperty.DeclaringType).KeyMembers.Any(k => k.Name.ToLower() == storeProperty.Name.ToLower());
        }

    }
}
