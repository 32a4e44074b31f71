<?xml version="1.0" encoding="utf-8"?>
<!-- Template of the Generic control: renders its XML as a titled block. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" omit-xml-declaration="yes" />
	<xsl:param name="SkinUrl" />
	<xsl:template match="/*">
		<link rel="stylesheet" type="text/css" href="{$SkinUrl}Skin.css" />
		<div class="Generic">
			<h2><xsl:value-of select="@title" /></h2>
			<xsl:for-each select="*">
				<p><xsl:value-of select="." /></p>
			</xsl:for-each>
		</div>
	</xsl:template>
</xsl:stylesheet>
