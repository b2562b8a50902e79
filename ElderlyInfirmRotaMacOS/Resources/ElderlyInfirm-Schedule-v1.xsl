<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the ScheduleData file of the rota page model into the rota page: per elder a table, per
     month a row of labels, then a row per visiting publisher with the Mondays of the month. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns="http://www.w3.org/1999/xhtml">
  <xsl:output method="xml" omit-xml-declaration="yes" indent="yes"
              doctype-public="-//W3C//DTD XHTML 1.0 Transitional//EN"
              doctype-system="http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd" />

  <xsl:template match="/ScheduleData">
    <html dir="{@Direction}">
      <head>
        <meta content="text/html; charset=utf-8" http-equiv="Content-Type" />
        <title>Report</title>
        <link rel="stylesheet" type="text/css" href="ElderlyInfirm-Schedule-v1.css" />
      </head>
      <body>
        <xsl:apply-templates select="Elder" />
      </body>
    </html>
  </xsl:template>

  <xsl:template match="Elder">
    <p class="ElderText"><xsl:value-of select="@Name" /></p>
    <table class="CalendarTable">
      <colgroup>
        <col class="columnMonth" />
        <col class="columnName" />
        <col class="columnWeek" />
        <col class="columnWeek" />
        <col class="columnWeek" />
        <col class="columnWeek" />
        <col class="columnWeek" />
      </colgroup>
      <xsl:apply-templates select="Calendars/Calendar" />
    </table>
  </xsl:template>

  <xsl:template match="Calendar">
    <tr>
      <xsl:for-each select="/ScheduleData/Labels/*">
        <td class="LabelText"><xsl:value-of select="." /></td>
      </xsl:for-each>
    </tr>
    <xsl:apply-templates select="Publishers/Publisher" />
  </xsl:template>

  <xsl:template match="Publisher">
    <tr>
      <td class="MonthText">
        <xsl:choose>
          <xsl:when test="position() = 1"><xsl:value-of select="../../@Month" /></xsl:when>
          <xsl:otherwise>&#160;</xsl:otherwise>
        </xsl:choose>
      </td>
      <td class="PublisherText"><xsl:value-of select="@Name" /></td>
      <xsl:for-each select="Weeks/Week">
        <td><span class="DateText"><xsl:value-of select="@Day" /></span><br /><br /></td>
      </xsl:for-each>
      <xsl:call-template name="EmptyWeeks">
        <xsl:with-param name="count" select="5 - count(Weeks/Week)" />
      </xsl:call-template>
    </tr>
  </xsl:template>

  <!-- Fills the row to five week cells. -->
  <xsl:template name="EmptyWeeks">
    <xsl:param name="count" />
    <xsl:if test="$count &gt; 0">
      <td>&#160;</td>
      <xsl:call-template name="EmptyWeeks">
        <xsl:with-param name="count" select="$count - 1" />
      </xsl:call-template>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
